/*
 * Parses game content from XML into banner networks with weights, named string sets and picture
 * sets, and tracks which picture set is active. Load fills a fresh Content and swaps it into the
 * static instance only after the whole parse succeeds, so a bad document leaves the earlier
 * content in place. The active picture set is not parsed, so each successful Load resets it to
 * null until SetActivePictureSet runs again.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;

namespace DLC
{
    public class StringSets
    {
        public Dictionary<string, string> Items = new Dictionary<string, string>();
    }

    public class NetworkInfo
    {
        public int weight;
    }

    public class PictureSet
    {
        public string Alias;
        public bool IsMyImages;
    }

    public class Content
    {
        private static Content instance = new Content();

        public Dictionary<string, StringSets> StringSetsStorage = new Dictionary<string, StringSets>();
        private readonly Dictionary<string, NetworkInfo> Networks = new Dictionary<string, NetworkInfo>();
        private readonly Dictionary<string, PictureSet> PictureSets = new Dictionary<string, PictureSet>();
        private PictureSet activePictureSet;

        public static Content Instance
        {
            get { return instance; }
        }

        public static NetworkInfo GetNetwork(string key)
        {
            NetworkInfo network;
            // A missing key leaves network null, so callers get null, not an exception.
            instance.Networks.TryGetValue(key, out network);
            return network;
        }

        public static PictureSet GetActivePictureSet()
        {
            return instance.activePictureSet;
        }

        public static void SetActivePictureSet(string alias)
        {
            // An unknown alias writes null through the out parameter, clearing any earlier choice.
            instance.PictureSets.TryGetValue(alias, out instance.activePictureSet);
        }

        public static bool Load(string text)
        {
            try
            {
                XElement root = XElement.Parse(text);
                Content content = new Content();
                foreach (XElement network in root.Elements("Network"))
                {
                    // A missing key attribute, or a missing or non-numeric weight, throws here and
                    // makes Load return false.
                    content.Networks[(string)network.Attribute("key")] = new NetworkInfo { weight = (int)network.Attribute("weight") };
                }
                foreach (XElement set in root.Elements("StringSet"))
                {
                    StringSets stringSets = new StringSets();
                    foreach (XElement item in set.Elements("Item"))
                    {
                        // A repeated key keeps the last value.
                        stringSets.Items[(string)item.Attribute("key")] = item.Value;
                    }
                    content.StringSetsStorage[(string)set.Attribute("key")] = stringSets;
                }
                foreach (XElement set in root.Elements("PictureSet"))
                {
                    string alias = (string)set.Attribute("alias");
                    // The nullable cast makes an absent isMyImages false instead of throwing.
                    content.PictureSets[alias] = new PictureSet { Alias = alias, IsMyImages = (bool?)set.Attribute("isMyImages") == true };
                }
                instance = content;
                return true;
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
                return false;
            }
        }
    }
}
