using Engine;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void ConsentAcceptedLoadsTheTitleScreen()
    {
        Host.RegisterScene("GDPR", () =>
        {
            LoadingPanel loading = Host.Add<LoadingPanel>("Loading");
            Host.Add<GDPRScene>("GDPR", "gdprURL", "https://example.com/privacy", "loadingScreen", loading);
        });
        Host.RegisterScene("SplashScreen", () => Host.New("Title"));
        Host.LoadScene("GDPR");
        Host.Run(1f);
        Assert.Equal("GDPR", SceneManager.GetActiveScene().name);

        GDPRScene consent = Host.Find<GDPRScene>();
        consent.OnClickURL();
        Assert.Equal("https://example.com/privacy", Application.openedURLs[0]);
        consent.OnAcceptTerms();
        Assert.Contains("Click", Host.Get<Animator>(consent, "okButton").triggers);
        Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "SplashScreen", 3f));
    }
}
