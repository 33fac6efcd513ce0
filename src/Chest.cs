/*
 * Opens the chest, drops one coin per interval at its position, then clears GameManager's
 * bossfight flag and closes the chest. Awake caches the required Animator.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class Chest : MonoBehaviour
{
    private Animator animator;

    private void Awake()
    {
        animator = GetComponent<Animator>();
    }

    public void DropMoney(GameObject coinPrefab, int coinsToDrop, float dropDelta)
    {
        animator.SetBool("Open", true);
        StartCoroutine(DropRoutine(coinPrefab, coinsToDrop, dropDelta));
    }

    private IEnumerator DropRoutine(GameObject coinPrefab, int coinsToDrop, float dropDelta)
    {
        float passedTime = 0.0f;
        int droppedCoins = 0;

        while (droppedCoins < coinsToDrop)
        {
            passedTime += Time.deltaTime;

            // Resetting to zero discards leftover time, and at most one coin spawns per frame;
            // with dropDelta 0.5 at 60 fps, that is about one coin every 30 frames.
            if (passedTime >= dropDelta)
            {
                passedTime = 0.0f;
                droppedCoins++;

                Instantiate(coinPrefab, transform.position, coinPrefab.transform.localRotation);
            }

            yield return null;
        }

        SingletonSemiGod<GameManager>.Instance.bossfight = false;
        animator.SetBool("Open", false);
    }
}
