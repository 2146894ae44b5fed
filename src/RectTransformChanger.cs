/*
 * Every live instance registers itself in a static list from Awake until OnDestroy, so
 * ChangePosition can move all of them at once to their NoAdsPosition.
 */
using System.Collections.Generic;
using UnityEngine;

public class RectTransformChanger : MonoBehaviour
{
    private static readonly List<RectTransformChanger> changers = new List<RectTransformChanger>();

    public Vector3 NoAdsPosition;

    void Awake()
    {
        changers.Add(this);
    }

    void OnDestroy()
    {
        changers.Remove(this);
    }

    public static void ChangePosition()
    {
        foreach (RectTransformChanger changer in changers)
        {
            changer.transform.position = changer.NoAdsPosition;
        }
    }
}
