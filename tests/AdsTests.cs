/*
 * Checks the ads manager with content loaded from XML strings: one active banner at a time, the
 * no-ads grant and its effects, banner weights taken from string sets or a default of 100, and the
 * picture-set flags across scene loads. It also checks weighted picking and the Google Play
 * sign-in state.
 */
using System.Collections.Generic;
using Ads;
using AndroidSocial;
using DLC;
using UnityEngine;
using UnityEngine.SceneManagement;
using Utility.Random;
using Xunit;

public class AdsTests : EngineTest
{
    private class Weighted : IHaveWeight
    {
        public double Weight { get; set; }
    }

    private AdsManager StartAds()
    {
        AdsManager ads = Make("AdsManager").AddComponent<AdsManager>();
        // One step sends Start to the new manager before the test uses it.
        Engine.Step(0.1f);
        return ads;
    }

    [Fact]
    public void OneBannerAtATimeUntilNoAdsIsGranted()
    {
        Content.Load("<Content><StringSet key='a'><Item key='weight'>1</Item></StringSet><StringSet key='b'><Item key='weight'>1</Item></StringSet></Content>");
        AdsManager ads = StartAds();
        RectTransformChanger changer = Make("Panel").AddComponent<RectTransformChanger>();
        changer.NoAdsPosition = new Vector3(0, -90, 0);
        List<bool> told = new List<bool>();
        AdsManager.OnNoAdsPurchasedAction = told.Add;

        AdsManager.ShowBanner();
        AdsManager.ShowBanner();
        Assert.Single(ads.AvailableAds.FindAll(banner => banner.isActive()));

        AdsManager.GiveNoAdsItemToUser();
        Assert.True(AdsManager.IsOnlyNoAdsPurchased);
        // Granting the item told the handler false once and moved the registered panel to its
        // NoAdsPosition, y -90.
        Assert.Equal(new[] { false }, told);
        Assert.Equal(-90, changer.transform.position.y);
        AdsManager.ShowBanner();
        Assert.DoesNotContain(ads.AvailableAds, banner => banner.isActive());
    }

    [Fact]
    public void BannerSourcesComeFromStringSetsElseTheDefaultServer()
    {
        Content.Load(ShippedContent);
        AdsManager ads = StartAds();
        Assert.Equal(50, ((IHaveWeight)Assert.Single(ads.AvailableAds)).Weight);
        // Destroying the first manager lets the next StartAds begin with a fresh one.
        Object.DestroyImmediate(ads.gameObject);

        Content.Load("<Content />");
        // With no string sets, the single source falls back to weight 100.
        Assert.Equal(100, ((IHaveWeight)Assert.Single(StartAds().AvailableAds)).Weight);
    }

    [Fact]
    public void MyImagesOnlyInTheGameScene()
    {
        Content.Load(ShippedContent);
        Content.SetActivePictureSet("MyImages");
        SceneManager.LoadScene("menu");
        Assert.False(AdsManager.IsMyImages);
        SceneManager.LoadScene("game");
        Assert.True(AdsManager.IsMyImages);
        Assert.True(AdsManager.IsPackagesWithinADS);
        Assert.False(AdsManager.IsEmbededPackage);
        // Changing the set with no scene load turns the flag off at once.
        Content.SetActivePictureSet("Animals");
        Assert.False(AdsManager.IsMyImages);
    }

    [Fact]
    public void WeightedPickSkipsItemsWithoutWeight()
    {
        WeightedRandomList<Weighted> list = new WeightedRandomList<Weighted>();
        // An empty list and a list whose only weight is 0 both give null.
        Assert.Null(list.GetRandom());
        Weighted none = new Weighted { Weight = 0 };
        list.Add(none);
        Assert.Null(list.GetRandom());
        list.Add(new Weighted { Weight = 1 });
        // Fifty draws never return the zero-weight item.
        for (int i = 0; i < 50; i++)
        {
            Assert.NotSame(none, list.GetRandom());
        }
    }

    [Fact]
    public void NotSignedInToGooglePlay()
    {
        Assert.False(GooglePlay.IsUserLoginedInGP());
    }
}
