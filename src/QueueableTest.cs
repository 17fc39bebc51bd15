/*
 * Runs a serialized array of queue items one after another from a single coroutine, logging each
 * item's name and the game time when it starts and ends. Each item's Run logs the time every frame
 * until its summed frame time reaches WaitTime.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class QueueItem
{
    public string Name = string.Empty;
    public float WaitTime;

    private float internalCounter;

    public IEnumerator Run()
    {
        while (internalCounter < WaitTime)
        {
            Debug.Log(Time.time);
            internalCounter += Time.deltaTime;
            yield return null;
        }
    }
}

public class QueueableTest : MonoBehaviour
{
    public QueueItem[] s_list;

    public QueueableTest()
    { }

    public void Start()
    {
        StartCoroutine(RunQueue());
    }

    private IEnumerator RunQueue()
    {
        foreach (var item in s_list)
        {
            Debug.Log("Item: " + item.Name + " Started!");
            Debug.Log(Time.time);
            // Yielding the nested coroutine holds this loop until item.Run finishes, so items
            // never overlap.
            yield return StartCoroutine(item.Run());
            Debug.Log("Item: " + item.Name + " Ended!");
            Debug.Log(Time.time);
        }
    }
}
