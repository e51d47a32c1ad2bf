/*
 * Picks one of three promotion slots stored in PlayerPrefs and shows its image, falling back slot
 * by slot. A slot is used only when its image file is already in persistentDataPath and the app
 * its store link names is not installed. If no slot qualifies, the object deactivates itself.
 * OpenNews then logs a click and opens the chosen link.
 */
using UnityEngine;
using UnityEngine.UI;

public class PromotionNews : MonoBehaviour
{
    public Image image;
    Sprite promoSprite;
    public string promoplacement = "";
    string promoURL = "";
    // Start is called before the first frame update
    void Start()
    {
        promoURL = PlayerPrefs.GetString("promotion_news1_string", "https://play.google.com/store/apps/details?id=com.zenlaro.solvino.bicycleracing");
        string promoimageurl = GetPromoLocalPath(PlayerPrefs.GetString("promotion_news1_image_string"));
        if ((promoimageurl == null) || IsAppAlreadyInstalled(promoURL))
        {
            promoURL = PlayerPrefs.GetString("promotion_news2_string", "https://play.google.com/store/apps/details?id=com.zenlaro.solvino.bicycle.blast");
            promoimageurl = GetPromoLocalPath(PlayerPrefs.GetString("promotion_news2_image_string"));
            if ((promoimageurl == null) || IsAppAlreadyInstalled(promoURL))
            {
                promoURL = PlayerPrefs.GetString("promotion_news3_string", "https://play.google.com/store/apps/details?id=com.zenlaro.solvino.bicycle.blast");
                promoimageurl = GetPromoLocalPath(PlayerPrefs.GetString("promotion_news3_image_string"));
                if ((promoimageurl == null) || IsAppAlreadyInstalled(promoURL))
                {
                    promoURL = "";
                    gameObject.SetActive(false);
                }
            }
        }

        // Reached even after the deactivation above; in that case the empty promoURL stops the
        // image load.
        if ((promoURL != null) && (promoURL.Length > 0) && (promoimageurl != null))
        {
            byte[] fileData = System.IO.File.ReadAllBytes(promoimageurl);
            Texture2D tex2d = new Texture2D(256, 256, TextureFormat.ARGB32, false);
            tex2d.LoadImage(fileData);
            tex2d.name = System.IO.Path.GetFileName(promoimageurl);

            // The sprite covers a 256 × 256 rect at 1000 pixels per unit, pivoted at its center.
            image.sprite = Sprite.Create(tex2d, new Rect(0.0f, 0.0f, 256.0f, 256.0f), new Vector2(0.5f, 0.5f), 1000.0f);
        }
    }

    /// <summary>
    /// Maps an image URL to its local copy by the text after the last '/', so 'a/b/pic.jpg' becomes
    /// persistentDataPath/pic.jpg. Returns null for an empty URL or a missing file.
    /// </summary>
    string GetPromoLocalPath(string imageurl)
    {
        if ((imageurl != null) && (imageurl.Length > 0))
        {
            string[] imageUrlSplit = imageurl.Split('/');
            string filePath = System.IO.Path.Combine(Application.persistentDataPath, imageUrlSplit[imageUrlSplit.Length - 1]);
            if (System.IO.File.Exists(filePath))
            {
                return filePath;
            }
        }
        return null;
    }

    bool IsAppAlreadyInstalled(string url)
    {
        char[] delimiterChars = { '=' };
        string[] splitUrl = url.Split(delimiterChars);
        // Needs exactly one '=' in the link: 'a?id=pkg' yields the package 'pkg', while any extra
        // parameter with '=' makes the result false.
        if (splitUrl.Length == 2)
        {
            return Utilities.checkPackageAppIsPresent(splitUrl[1]);
        }

        return false;
    }

    public void OpenNews()
    {
        if (GameSettings.firebaseAvailable)
        {
            Firebase.Analytics.FirebaseAnalytics.LogEvent("promotion_click_" + promoplacement);
        }
        Application.OpenURL(promoURL);
    }

}
