using UnityEngine;

// The body of a dead enemy (AssetBundle/RagDoll/RagDoll<EnemyType>): AIEnemy copies its pose onto RootAnimation,
// the part that was hit keeps its effect, and the body goes away after a while.
public class RagDoll : MonoBehaviour
{
	public GameObject RootAnimation;

	public ParticleSystem PS_Gas;
	public ParticleSystem PS_MilkLeft;
	public ParticleSystem PS_MilkRight;

	const float LifeTime = 5f;

	public void Init(TargetColliderType targetCollider)
	{
		PS_Gas.gameObject.SetActive(targetCollider == TargetColliderType.Anal);
		PS_MilkLeft.gameObject.SetActive(targetCollider == TargetColliderType.TitLeft);
		PS_MilkRight.gameObject.SetActive(targetCollider == TargetColliderType.TitRight);

		Destroy(gameObject, LifeTime);
	}
}
