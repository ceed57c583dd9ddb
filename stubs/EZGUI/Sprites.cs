// Stand-in for EZ GUI / SpriteManager 2 (Above and Beyond Software): sprites and text labels hold their colour, hidden flag, texture, UVs and current animation.
using UnityEngine;

public interface IUIObject
{
	GameObject gameObject { get; }
	Transform transform { get; }
	string name { get; set; }
}

public class UVAnimation
{
	public string name = "";
}

public class SpriteRoot : MonoBehaviour
{
	protected Color color = Color.white;
	protected bool hidden;

	public Color Color
	{
		get { return color; }
		set { SetColor(value); }
	}

	public virtual void SetColor(Color c)
	{
		color = c;
	}

	public virtual void Hide(bool tf)
	{
		hidden = tf;
	}

	public bool IsHidden()
	{
		return hidden;
	}
}

public class AutoSpriteBase : SpriteRoot
{
	public UVAnimation[] animations = new UVAnimation[0];
	protected int curAnimIndex;

	public int CurAnimIndex
	{
		get { return curAnimIndex; }
	}

	/// <summary>
	/// Only records the index and never changes frames, whereas EZ GUI's PlayAnim sets the sprite
	/// cycling through that animation's frames.
	/// </summary>
	public void PlayAnim(int index)
	{
		if (animations == null || index < 0 || index >= animations.Length)
		{
			Debug.LogError("ERROR: Animation index " + index + " is out of bounds on " + name);
			return;
		}
		curAnimIndex = index;
	}
}

public class PackedSprite : AutoSpriteBase
{
	public float width, height;
	public Texture2D texture;
	public Rect uvRect = new Rect(0f, 0f, 1f, 1f);

	public void SetSize(float w, float h)
	{
		width = w;
		height = h;
	}

	public void SetTexture(Texture2D tex)
	{
		texture = tex;
	}

	public void SetUVs(Rect uv)
	{
		uvRect = uv;
	}
}

public class SpriteText : SpriteRoot
{
	string text = "";

	public string Text
	{
		get { return text; }
		set { text = value ?? ""; }
	}
}
