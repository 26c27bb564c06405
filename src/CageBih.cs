/*
 * Drives a cage that waits for one monster and then catches it. WaitMonster sets a detection flag,
 * makes the monster's death callback clear that flag, and starts the coroutine. The coroutine
 * checks distance every 0.2 s until the monster is close enough, then calls OnNormal and waits a
 * random 10 to 29 seconds. It then calls OnEscape and checks distance again until the monster is
 * close enough to catch. On a catch it moves the monster to the centre point, closes the cage and
 * sets the static catch flag.
 */
using UnityEngine;
using System.Collections;
using System;

public class CageBih : MonoBehaviour {

    bool isMonsterDetect;

    public static bool statIsMonsterCatch;

    [SerializeField] Transform tOpen;
    [SerializeField] Transform tClose;
    [SerializeField] Transform tCentr;

    #region testing
    [ContextMenu("Open")]
    public void Open()
    {
        tOpen.gameObject.SetActive(true);
        tClose.gameObject.SetActive(false);
    }

    [ContextMenu("Close")]
    public void Close()
    {
        tOpen.gameObject.SetActive(false);
        tClose.gameObject.SetActive(true);
    }
    #endregion

    public void WaitMonster(GameObject objMonster)
    {
        print("WaitMonster");

        isMonsterDetect = true;

        // Clearing isMonsterDetect when the monster dies ends the second polling loop below, so
        // the coroutine stops instead of tracking a dead monster.
        objMonster.GetComponent<BHMonster>().actionDeath = () => { isMonsterDetect = false; };

        StartCoroutine(CoroutWaitMonster(objMonster));
    }

    private IEnumerator CoroutWaitMonster(GameObject objMonster)
    {
        float sqrDist = 0;

        bool isConvergince = true;

        while (isConvergince)
        {
            if (objMonster != null)
            {
                Vector3 vTo = transform.position - objMonster.transform.position;
                sqrDist = vTo.sqrMagnitude;
            }
            else
            {
                isConvergince = false;
            }

            // The comparison is on squared distance, so 150 means about 12.2 units between cage
            // and monster.
            if (sqrDist < 150f)
            {
                print("MonsterOnNormal");
                objMonster.GetComponent<BHMonster>().OnNormal();
                isConvergince = false;
            }

            yield return new WaitForSeconds(0.2f);
        }

        print("White");
        // Random.Range with int arguments excludes the upper bound, so the wait is a whole number
        // of seconds from 10 to 29.
        yield return new WaitForSeconds(UnityEngine.Random.Range(10, 30));

        print("OnEscape");
        objMonster.GetComponent<BHMonster>().OnEscape();

        while (isMonsterDetect)
        {
            Vector3 vTo = transform.position - objMonster.transform.position;
            sqrDist = vTo.sqrMagnitude;
            // A squared distance of 15 is about 3.9 units, much closer than the first threshold.
            if (sqrDist < 15f)
            {
                objMonster.GetComponent<BHMonster>().OnCatch();
                objMonster.transform.position = tCentr.position;
                Close();

                // Clearing the flag here ends the loop after exactly one catch.
                isMonsterDetect = false;
                statIsMonsterCatch = true;
            }

            yield return new WaitForSeconds(0.2f);
        }
    }


}
