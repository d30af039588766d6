/*
 * Shows a cross-promotion banner. Show starts a coroutine that waits, then downloads a text list
 * from a URL built from bannerServerURL. Init parses that list into tempBase, and RemoveThis drops
 * the running app from it. The coroutine then loads a random entry's image into uiBannerImg and
 * enables the parent Canvas. BtnBanner opens that entry's store link and hides the Canvas, so it
 * relies on a finished Show having set bannerAppURL.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CrossPromoBanner : MonoBehaviour
{
    public bool showOnStart;
    public float delay;

    public bool removeThisApp;

    public string bannerServerURL;
    protected string bannerAppURL;

    public Image uiBannerImg;

    public struct CrossGame
    {
        public string img, bundle, iosId;

        public CrossGame(string _img, string _bundle, string _iosId = "")
        {
            img = _img; bundle = _bundle; iosId = _iosId;
        }

        public string GetUrl()
        {
            return string.Format("market://details?id={0}", bundle);
        }
    }
    public List<CrossGame> tempBase = new List<CrossGame>();

    protected Canvas CanvasBanner {
        get { return GetComponentInParent<Canvas>(); }
    }

    void Start()
    {
        // With showOnStart off, delay becomes -1, so a later Show waits the 0.15 s default
        // instead.
        if (showOnStart)
        {
            Show();
        }
        else
            delay = -1;
    }

    public void Show()
    {
        StartCoroutine("ShowBanner");
    }

    IEnumerator ShowBanner()
    {
        string platform = "android";
        
        yield return new WaitForSeconds(delay > 0 ? delay : 0.15f);

        // bannerServerURL is a format string: {0} takes the second segment of the bundle
        // identifier and {1} the platform.
        string url = string.Format(bannerServerURL, GetCompanyName(), platform);
        WWW wwwText = new WWW(url);
        yield return wwwText;

        if (wwwText.text == string.Empty)
            yield break;

        Init(wwwText.text);
        wwwText.Dispose();
        if (tempBase.Count == 0)
            yield break;

        int selectId = Random.Range(0, tempBase.Count);

        WWW www = new WWW(tempBase[selectId].img);
        yield return www;
        uiBannerImg.sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f));
        www.Dispose();
        CanvasBanner.enabled = true;

        bannerAppURL = tempBase[selectId].GetUrl();
    }

    
    public void BtnBanner()
    {
        Debug.Log("OPEN " + bannerAppURL);
        Application.OpenURL(bannerAppURL);
        CanvasBanner.enabled = false;
    }

    /// <summary>
    /// массив с названиями игр: выдаётся как ответ от сервера
    /// </summary>
    /// <param name="_txtFile">ответ сервера</param>
    private void Init(string _txtFile)
    {
        tempBase = new List<CrossGame>();
        // Splitting on \r and \n separately leaves an empty string between each CRLF pair; those
        // are skipped below.
        string[] strs = _txtFile.Split(new char[] { '\r', '\n' });
        for (int id = 0; id < strs.Length; id++)
        {
            if (strs[id] != string.Empty)
            {
                // Fields split on ';' or ',' into image URL, bundle and an optional iOS id, so
                // 'a.png;com.x.y' gives an empty iosId; each line needs at least two fields.
                string[] str = strs[id].Split(new char[] { ';', ',' });
                tempBase.Add(new CrossGame(str[0], str[1], str.Length > 2 ? str[2] : string.Empty));
            }
        }
        RemoveThis();
    }

    //не показываем то, что и так установлено на телефоне
    private void RemoveThis()
    {
        if (removeThisApp)
        {
            // origin text is packageName, i.e com.imangi.templerun
            string bundle = Application.bundleIdentifier.ToLower();
            
            for (int id = 0; id < tempBase.Count; id++)
            {
                if (tempBase[id].bundle.Equals(bundle))
                {
                    // Only the first matching entry is removed, and the loop stops there.
                    tempBase.Remove(tempBase[id]);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// example:
    /// short packageName = com.imangi.templerun
    /// name = imangi
    /// </summary>
    public string GetCompanyName()
    {
        // 'com.example.game' gives 'example'; an identifier with no dot has no second segment to
        // return.
        return Application.bundleIdentifier.Split(new char[] { '.' })[1];
    }
}
