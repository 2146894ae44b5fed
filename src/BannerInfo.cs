/*
 * Derives a network's request limit as weight / 10 in integer math, so 55 gives 5; an unknown
 * network defaults to 5.
 */
using UnityEngine;
using System.Xml.Serialization;
using DLC;

public class BannerInfo
{
    public NetworkInfo networkInfo;

    public int CurrentLimit = 0;
    public bool isRequestSucsess = false;

    public BannerInfo(string networkKey)
    {
        networkInfo = Content.GetNetwork(networkKey);
    }

	public int RequestLimit
	{
		get
		{
			if (networkInfo != null)
			{
				return networkInfo.weight /10;
			}
			return 5;
		}
	}
}
