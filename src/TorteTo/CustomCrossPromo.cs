/*
 * Shows a rotating cross-promotion icon on this object's Image and, when clicked, opens the store
 * page of the icon being shown. Start downloads a list of package names, one per line.
 * makeTextures then downloads one icon per package into a static list shared by all instances, and
 * later instances find the list filled and only start cycling. verifyTextures runs every 3 seconds
 * once loading is done to show the next icon, and onClick reads the same index.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;


namespace TorteTo
{
    
    public class CustomCrossPromo : MonoBehaviour
    {
        /// <summary>
        /// -1 means no icon has been shown yet, and onClick ignores clicks until verifyTextures has
        /// run once.
        /// </summary>
        private int currentPromotionIndex=-1;
        
        string url;
        public string ApplicationPackage;
        /// <summary>
        /// Static, so the list is shared by every instance and survives scene changes within the
        /// process.
        /// </summary>
        private static List<string> packages;
        private static List<CustomSprite> promotionalSprites;
        private static string platform;
        
        private static bool haltEverything = false;

        IEnumerator makeTextures()
        {
            for (int i = 0; i < packages.Count; i++)
            {
                url = "http://crosspromo.example/CrossPromotion/" + platform + "/icons/" + packages[i] + ".png";
                log(url);
                // Placeholder texture; LoadImageIntoTexture replaces its size with that of the
                // downloaded image.
                Texture2D tex = new Texture2D(4, 4, TextureFormat.Alpha8, false);
                WWW www = new WWW(url);

                yield return www;
                // A failed icon is dropped and the loop moves on to the next package.
                if (www.error != null)
                {
                    Debug.Log("Error .. " + www.error);
                    haltEverything = true;
                    Destroy(tex);
                }
                else
                {
                    log("Done.." + tex.texelSize);
                    if (tex != null)
                    {
                        www.LoadImageIntoTexture(tex);
                        // Another instance may have added this package's icon while both downloaded.
                        if (!ApplicationPackage.Equals(packages[i]) && !promotionalSprites.Exists(s => s._package == packages[i]))
                            promotionalSprites.Add(new CustomSprite(tex, packages[i]));
                        else
                            Destroy(tex);
                    }
                }
                www.Dispose();
            }
            Debug.Log("Promotions" + promotionalSprites.Count);
            log("Packages::" + packages.Count);
            // Cycling starts only after every package has been tried, and the first switch comes
            // after 3 seconds.
            InvokeRepeating("verifyTextures", 3f, 3f);
        }


        IEnumerator Start()
        {
            platform = "Android";
            if (promotionalSprites == null)
            {
                promotionalSprites = new List<CustomSprite>();
            }
            // Downloads only while no sprites are loaded; otherwise the shared sprites are reused.
            if (promotionalSprites.Count == 0)
            {
                string URL = "http://crosspromo.example/CrossPromotion/" + platform + "/Settings/crossPromo.txt";
                WWW w = new WWW(URL);
                yield return w;
                if (w.error != null)
                {
                    Debug.Log("Error .. " + w.error);
                    haltEverything = true;
                }
                else
                {
                    // Splitting on both CR and LF and dropping empty entries handles either line
                    // ending. For example, "a\r\nb\n" gives a and b.
                    packages = new List<string>(w.text.Split(new string[] { "\r", "\n" }, System.StringSplitOptions.RemoveEmptyEntries));
                    // If the list is empty or the download failed, this instance schedules no
                    // cycling.
                    if (packages.Count > 0)
                    {
                        StartCoroutine(makeTextures());
                    }
                }
                w.Dispose();
            }
            else
            {
                InvokeRepeating("verifyTextures", 3f, 3f);
            }

        }
        /// <summary>
        /// Advances to the next icon and wraps to 0 after the last one. With an empty list the
        /// index becomes 0 and the indexer throws; the catch swallows that, so the Image keeps its
        /// sprite and colour.
        /// </summary>
        void verifyTextures()
        {
            try
            {
                // With 3 icons the index runs 0, 1, 2; then 2 >= 2 resets it to -1, so the next
                // index is 0.
                if (currentPromotionIndex >= promotionalSprites.Count-1)
                {
                    currentPromotionIndex = -1;
                }
                currentPromotionIndex++;
                GetComponent<Image>().sprite = promotionalSprites[currentPromotionIndex]._sprite;
                GetComponent<Image>().color = new Color(1, 1, 1, 1);
                log("verifyTextures " + currentPromotionIndex + " SIZE" + promotionalSprites.Count);
            }
            catch(System.Exception e)
            {
                Debug.Log("Error in verifyTextures:" + e);
            }
        }
        void log(string msg)
        {
            Debug.Log(msg);
        }
        public void onClick()
        {
            // Returns if no icon has been shown yet or if the index is out of range.
            if (promotionalSprites == null || currentPromotionIndex < 0 || currentPromotionIndex >= promotionalSprites.Count)
                return;
            Application.OpenURL("http://play.google.com/store/apps/details?id=" + promotionalSprites[currentPromotionIndex]._package);
            try
            {
                // The store page is already open before logging, and any failure in logging is
                // swallowed.
                ConsoliGSSUtills.logScreen("CustomCrossPromotionClicked");

            }
            catch (System.Exception e)
            {

            }
        }
    }

    class CustomSprite
    {
        public Sprite _sprite;
        public string _package;
        public CustomSprite(Texture2D tex,string package)
        {
            // Uses the whole texture, with the pivot at its centre.
            _sprite= Sprite.Create(tex,new Rect(0,0,tex.width,tex.height),new Vector2(0.5f,0.5f));
            _package = package;
        }
    }
}
