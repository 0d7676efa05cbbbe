/*
 * Drives a burst of coins or diamonds that fly to their counters. Clones of each template are made
 * once, on the first play of that kind, and then reused. Each play hides every clone of both
 * kinds, scatters the chosen ones to random local offsets and starts them with a slightly
 * randomised duration. With appearTogether they all start at once; otherwise Update releases them
 * one after another. For every finished flight, OnMoveEnd receives whether it was the first clone
 * and whether it was the last.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MoneyMoveMgr : MonoBehaviour
{
    public int count = 15;
    public int countDiamond = 5;
    public int offset = 100;
    /// <summary>
    /// Durations vary by up to this amount around speed: with 1 and 0.15, each flight lasts between
    /// 0.85 and 1.15 seconds.
    /// </summary>
    public float speedOffset = 0.15f;
    public float speed = 1f;
    public System.Action<bool, bool> OnMoveEnd;
    public GameObject coin;
    public GameObject diamond;
    List<MoneyMove> coins;
    List<MoneyMove> diamonds;
    public Transform targetCoin;
    public Transform targetDiamond;
    /// <summary>
    /// Delay before the staggered release begins. curTimes is not refilled after a release, so once
    /// it runs out one clone starts on each frame.
    /// </summary>
    float space = 0.02f;
    bool appearTogether;

    void Awake()
    {
        UtilsGameObject.SetActive(coin, false);
        UtilsGameObject.SetActive(diamond, false);
    }

    /// <summary>
    /// Only Money1 and Diamond start anything; other kinds are ignored. The flag is stored first
    /// because play reads it.
    /// </summary>
    public void Play(SLongMoneyMgr.MoneyType mType, bool _appearTogether = false)
    {
        appearTogether = _appearTogether;
        if (mType == SLongMoneyMgr.MoneyType.Money1)
        {
            PlayCoin();
        }
        else if (mType == SLongMoneyMgr.MoneyType.Diamond)
        {
            PlayDiamond();
        }

    }

    public void PlayCoin()
    {
        if (coins == null)
        {
            coins = new List<MoneyMove>();
            for (int i = 0; i < count; i++)
            {
                var go = UtilsGameObject.Clone(coin, true);
                MoneyMove mme = go.GetComponent<MoneyMove>();
                // Ids start at 1 so the callback can flag id 1 as the first flight and id count as
                // the last.
                mme.id = i + 1;
                mme.target = targetCoin;
                mme.OnMoveEnd = () =>
                {
                    UtilsEvent.Excute(OnMoveEnd, mme.id == 1, mme.id == count);
                };
                coins.Add(mme);
            }
        }

        play(coins);
    }

    public void PlayDiamond()
    {
        if (diamonds == null)
        {
            diamonds = new List<MoneyMove>();
            for (int i = 0; i < countDiamond; i++)
            {
                var go = UtilsGameObject.Clone(diamond, true);
                MoneyMove mme = go.GetComponent<MoneyMove>();
                mme.id = i + 1;
                mme.target = targetDiamond;
                mme.OnMoveEnd = () =>
                {
                    UtilsEvent.Excute(OnMoveEnd, mme.id == 1, mme.id == countDiamond);
                };
                diamonds.Add(mme);
            }
        }

        play(diamonds);
    }

    bool isStop = true;
    int cIndex;
    float curTimes;

    List<MoneyMove> curEffs;

    void play(List<MoneyMove> gos)
    {
        cIndex = 0;
        curEffs = gos;
        curTimes = space;
        isStop = false;
        UtilsCollections.ListDoSomething(coins, (go, ind) => {
            UtilsGameObject.SetActive(go, false);
        });
        UtilsCollections.ListDoSomething(diamonds, (go, ind) => {
            UtilsGameObject.SetActive(go, false);
        });

        if (appearTogether)
        {
            UtilsCollections.ListDoSomething(curEffs, (eff, ind) => {
                // Random.Range with int bounds excludes the upper one, so with offset 100 each
                // axis lands in -100..99.
                eff.transform.localPosition = new Vector3(UnityEngine.Random.Range(-offset, offset), UnityEngine.Random.Range(-offset, offset), UnityEngine.Random.Range(-offset, offset));
                playEff(eff);
            });
        }
    }

    void playEff(MoneyMove mme)
    {
        if (mme != null)
        {
            mme.Play(speed + UnityEngine.Random.Range(-speedOffset, speedOffset));
        }
    }

    void Update()
    {
        if (appearTogether)
        {
            return;
        }

        if (isStop)
        {
            return;
        }

        if (curEffs == null)
        {
            return;
        }

        curTimes -= Time.deltaTime;
        if (curTimes <= 0)
        {
            if (curEffs.Count <= cIndex)
            {
                isStop = true;
                return;
            }
            if (curEffs[cIndex] != null)
            {
                curEffs[cIndex].transform.localPosition = new Vector3(UnityEngine.Random.Range(-offset, offset), UnityEngine.Random.Range(-offset, offset), UnityEngine.Random.Range(-offset, offset));
                playEff(curEffs[cIndex]);
            }

            // Release ends once index count - 1 has played, or, through the check above, once
            // cIndex passes the end of the list; for 15 coins, indices 0 to 14 play.
            if (cIndex >= count - 1)
            {
                isStop = true;
                return;
            }

            cIndex++;
        }
    }
}
