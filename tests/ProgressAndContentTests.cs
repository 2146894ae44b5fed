/*
 * Checks that GameProgressState persists each change, by comparing every edit with a fresh Load.
 * Also checks that ContentLoader fills Content from URLManager.ContentUrl and reports success or
 * failure through OnFetchCompleted. A random alias keeps progress from earlier runs out of the
 * first test.
 */
using System;
using DLC;
using GameProgress;
using UnityEngine;
using Xunit;

public class ProgressAndContentTests : EngineTest
{
    [Fact]
    public void ProgressIsSavedAndReadBackByAFreshLoad()
    {
        string alias = "Set" + Guid.NewGuid().ToString("N");
        GameProgressState state = GameProgressState.Load();
        state.AddProgress(alias, 1, 2, true);
        state.AddProgress("MyImages", 7, 3, false);

        GameProgressState reloaded = GameProgressState.Load();
        Assert.Equal(2, reloaded.GetProgress(alias, 1).rotationProgress);
        // Index 1 holds the 2 stored for level 1, and index 0 is -1 because nothing was stored for
        // level 0.
        Assert.Equal(new[] { -1, 2 }, reloaded.CollectProgress(alias, false));
        Assert.Equal(-1, reloaded.GetProgress(alias, 5).normalProgress);
        Assert.Equal(3, reloaded.GetProgress("MyImages", 7).normalProgress);

        reloaded.RemoveProgress("MyImages", 7);
        Assert.Equal(-1, GameProgressState.Load().GetProgress("MyImages", 7).normalProgress);

        // Level 1 is removed and stored again with 5 while level 3 keeps 1, which gives four
        // entries with -1 at indexes 0 and 2.
        reloaded.AddProgress(alias, 3, 1, false);
        reloaded.RemoveProgress(alias, 1);
        reloaded.AddProgress(alias, 1, 5, false);
        Assert.Equal(new[] { -1, 5, -1, 1 }, GameProgressState.Load().CollectProgress(alias, false));
    }

    [Fact]
    public void ContentFetchFillsContentAndReportsFailure()
    {
        bool? result = null;
        Action<bool> listener = isComplete => result = isComplete;
        ContentLoader.OnFetchCompleted += listener;
        try
        {
            Content.Load("<Content />");
            Make("ContentLoader").AddComponent<ContentLoader>();
            Run(0.2f);
            Assert.True(result);
            Assert.Equal("puzzle_clones", Content.Instance.StringSetsStorage["web_banner"].Items["slot"]);

            // A path that does not resolve makes the fetch report false. The finally block
            // restores the shipped path so later tests fetch normally.
            URLManager.ContentUrl = "missing.xml";
            Make("ContentLoader").AddComponent<ContentLoader>();
            Run(0.2f);
            Assert.False(result);
            Assert.False(Content.Load("<Content><Network key='web' /></Content>"));
        }
        finally
        {
            ContentLoader.OnFetchCompleted -= listener;
            URLManager.ContentUrl = System.IO.Path.Combine(Application.streamingAssetsPath, "content.xml");
        }
    }

    [Fact]
    public void RequestLimitIsATenthOfTheNetworkWeight()
    {
        Content.Load(ShippedContent);
        Assert.Equal(4, new BannerInfo("web").RequestLimit);
        Assert.Equal(5, new BannerInfo("unknown").RequestLimit);
    }
}
