/*
 * A coroutine that, for each index from 0 to CouponCount - 1, looks up the localized string
 * "coupon" plus the index and waits DelayTime between lookups. It logs every hundredth index and
 * the finish time. Start is empty, so the coroutine runs only if something starts it with
 * StartCoroutine.
 */
using UnityEngine;
using System.Collections;

public class CreateCoupon : MonoBehaviour
{
    public int CouponCount;
    public float DelayTime;

    void Start()
    {
    }

    IEnumerator CreateInCoroutine()
    {
        for (int i = 0; i < CouponCount; i++)
        {
            string couponID = Localization.instance.Get("coupon" + i.ToString());

            yield return new WaitForSeconds(DelayTime);

            // This logs 0, 100, 200 and so on.
            if(i % 100 == 0)
            {
                Debug.Log(i);
            }
        }

        Debug.Log("Finish : " + Time.time);
    }
}
