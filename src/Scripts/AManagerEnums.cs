// Enums of AManager's settings.

public enum ServerType
{
	Global,
	Indonesia,
	Japan,
	Thailand,
}

// Scene indices of the build.
public enum LevelName
{
	/// <summary>
	/// Equal to the scene's build index, so reordering the scenes needs this value updated.
	/// </summary>
	SELECT = 2,
}
