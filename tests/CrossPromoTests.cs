/*
 * Checks the cross-promotion banner against a local server that serves files from the stubs
 * folder, with every HttpClient request sent to it as a proxy. The tests tell the icons apart by
 * sprite width and read store links and errors from the log.
 */
using System.Net;
using System.Net.Http;
using TorteTo;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Against the cross-promotion server's replacement on loopback, reached as the game's proxy.
public class CrossPromoTests : SceneTest
{
    /// <summary>
    /// The path goes four levels up from the test output folder to the project's stubs.
    /// </summary>
    private readonly CrossPromoServer server = new CrossPromoServer(System.AppContext.BaseDirectory + "../../../../stubs/CrossPromoServer/www", 0);

    public CrossPromoTests()
    {
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + server.Port);
    }

    private static CustomCrossPromo Promo()
    {
        GameObject promo = Make("Promo");
        promo.AddComponent<Image>().color = new Color(1, 1, 1, 0);
        CustomCrossPromo crossPromo = promo.AddComponent<CustomCrossPromo>();
        crossPromo.ApplicationPackage = "com.example.herocity";
        return crossPromo;
    }

    private static int ShownIconWidth(CustomCrossPromo promo)
    {
        Sprite sprite = promo.GetComponent<Image>().sprite;
        return sprite ? sprite.texture.width : 0;
    }

    [Fact]
    public void RotatesTheOtherPackagesIconsAndOpensTheStorePageOfTheOneShown()
    {
        CustomCrossPromo promo = Promo();
        Host.Run(0.2f);
        // A tap before any icon has loaded opens nothing.
        promo.onClick();
        Assert.DoesNotContain("OpenURL", Log);

        // By 3.1 s the 8-pixel-wide icon shows on an opaque image, and a tap opens that package's
        // store page and logs the click.
        Host.Run(2.9f);
        Assert.Equal(8, ShownIconWidth(promo));
        Assert.Equal(1f, promo.GetComponent<Image>().color.a);
        promo.onClick();
        Assert.Contains("OpenURL http://play.google.com/store/apps/details?id=com.example.skyracer\nConsoliGSSUtills logScreen: CustomCrossPromotionClicked\n", Log);
        // The icon then changes every three seconds, to the 32-wide one and back.
        Host.Run(3f);
        Assert.Equal(32, ShownIconWidth(promo));
        Host.Run(3f);
        Assert.Equal(8, ShownIconWidth(promo));

        // A banner made after the server stops still gets the 8-wide icon, and no error is logged.
        server.Stop();
        CustomCrossPromo later = Promo();
        Host.Run(3.1f);
        Assert.Equal(8, ShownIconWidth(later));
        Assert.DoesNotContain("Error", Log);
    }

    [Fact]
    public void WithTheServerDownNothingShowsAndTapsDoNothing()
    {
        server.Stop();
        CustomCrossPromo promo = Promo();
        Host.Run(4f);
        promo.onClick();
        Assert.Contains("Error .. ", Log);
        Assert.Equal(0, ShownIconWidth(promo));
        Assert.DoesNotContain("OpenURL", Log);
    }
}
