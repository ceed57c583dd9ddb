/*
 * Gives pet-spawned creatures shared movement and collision handling. Init copies the owner's
 * player index and striker type from an AIPet. Subclasses then steer with the turn, walk and
 * random-ground helpers, and time their state changes through NextStateTime. Touching an object
 * tagged Enemy or Wall zeroes the rigidbody velocity, and walls also call the overridable
 * CollisionWithWall hook.
 */
using UnityEngine;

public class CreatureParent : SkillParent
{
    //////////////////////// 스킬타입
    public SkillType skillType;

    protected Vector3 TargetPos;
    private Vector3 MovingDirection;
    public float MovingSpeed;
    public float TurningSpeed;
    protected bool IsRun;
    protected float NextStateTime;

    public void Init(AIPet aiPet)
    {
        playerIndex = aiPet.playerIndex;
        strikerType = aiPet.strikerType;
    }

    /// <summary>
    /// Each frame this turns by deltaTime × TurningSpeed of the remaining angle and keeps only yaw.
    /// The target vector is reused to hold the new euler angles. E.g. TurningSpeed 5 at 0.02 s
    /// covers 10% of the remaining turn.
    /// </summary>
    protected void LookAtTarget(Vector3 target)
    {
        target.y = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(target - transform.position, Vector3.up), Time.deltaTime * TurningSpeed).eulerAngles.y;
        target.x = 0;
        target.z = 0;
        transform.eulerAngles = target;
    }

    /// <summary>
    /// Works like LookAtTarget but turns at twice the rate.
    /// </summary>
    protected void AimAtTarget(Vector3 target)
    {
        target.y = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(target - transform.position, Vector3.up), Time.deltaTime * TurningSpeed * 2f).eulerAngles.y;
        target.x = 0;
        target.z = 0;
        transform.eulerAngles = target;
    }


    protected void WalkToAhead()
    {
        transform.position += transform.forward * MovingSpeed * Time.deltaTime;
    }

    protected void RunToAhead(float speedRate)
    {
        transform.position += transform.forward * MovingSpeed * speedRate * Time.deltaTime;
    }

    /// <summary>
    /// Picks a random XZ point within radius of center, with y set to 0. The point is accepted only
    /// if it is more than 1 unit from center and a ray cast down from 50 units above first hits a
    /// Ground-tagged collider. After 51 failed tries it returns Vector3.zero.
    /// </summary>
    protected Vector3 GetRandomPosInGround(Vector3 center, float radius)
    {
        Vector3 RandPosition = Vector3.zero;
        int tryCount = 0;

        while(true)
        {
            RandPosition = center;

            Vector2 pos = Random.insideUnitCircle * radius;
            RandPosition.x += pos.x;
            RandPosition.z += pos.y;
            RandPosition.y = 0;

            RaycastHit hit;

            if(Vector3.Distance(center, RandPosition) > 1.0f && Physics.Raycast(RandPosition + (Vector3.up * 50), -Vector3.up, out hit) && hit.collider.gameObject.tag == "Ground")
                break;

            tryCount++;
            if(tryCount > 50)
            {
                RandPosition = Vector3.zero;
                break;
            }
        }

        return RandPosition;
    }

    /// <summary>
    /// Stores an absolute deadline on the Mng_Timer.PlayTime clock, not a duration.
    /// </summary>
    protected void SetNextStateTime(float IntervalTime)
    {
        NextStateTime = Mng_Timer.PlayTime + IntervalTime;
    }

    /// <summary>
    /// Returns travel time plus 25% slack: 10 units at speed 4 takes 2.5 s, returned as 3.125.
    /// </summary>
    protected float GetTimeGoingToTargetPos(Vector3 pos, float speed)
    {
        float duration = Vector3.Distance(transform.position, pos) / speed;
        duration *= 1.25f;
        return duration;
    }

    private void OnCollisionEnter(Collision collision)
    {
        // 적과 부딪치면 속도를 0으로 만든다.
        if(collision.gameObject.tag == "Enemy")
        {
            BeZeroVelocity();
        }

        // 벽과 부딪치면 정지 후 벽 충돌 처리
        if(collision.gameObject.tag == "Wall")
        {
            BeZeroVelocity();
            CollisionWithWall();
        }
    }

    /// <summary>
    /// Empty by default; subclasses override it. It is called after the velocity has already been
    /// zeroed.
    /// </summary>
    protected virtual void CollisionWithWall()
    {
    }

    protected void BeZeroVelocity()
    {
        rigidbody.velocity = Vector3.zero;
    }
}
