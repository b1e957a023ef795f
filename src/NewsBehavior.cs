using UnityEngine;
using System.Collections;

[System.Serializable]
public class NewsBehavior : MonoBehaviour 
{
    private Vector3 startPosition, endPosition;
    private float startTime, animationLength = 0.2f;
    private bool isAnimating;
    private Transform thisTransform;
    public Vector3 hiddenPosition;
    private Vector3 showingPosition = Vector3.zero;
	public TitleMenuOnScreenGUIBehavior titleScreenControllerScript;
	
    public GUIText newsGUIText;
    public GUITexture newsGUITexture;
    private string newsGUITextureLink;
    public GUITexture newNewsGUITexture;
    private Touch touch;
    private int currentYear; private int currentMonth; private int currentDay;
    private string currentDateString;
    private string loadingMessage = "Loading...";
    private string newsFailedMessage = "Could not load news at this time.";
    private EvPopupWindow popupController;
    private string errorString = "*** ERROR ***";
    public void Awake()
    {
        isAnimating = false;
        thisTransform = transform;
        popupController = gameObject.GetComponent(typeof ( EvPopupWindow )) as EvPopupWindow;
        // Starts hidden and off screen until ActivateNews is called.
        popupController.Deactivate();
        thisTransform.position = hiddenPosition;
        newsGUIText.text = "Loading...";
        newsGUITextureLink = string.Empty;
        newsGUITexture.enabled = false;
        newNewsGUITexture.enabled = false;
        currentYear = System.DateTime.Now.Year;
        currentMonth = System.DateTime.Now.Month;
        currentDay = System.DateTime.Now.Day;
        
		// Builds the "MM-DD-YYYY" form that ParseNewsText reads back with fixed offsets, e.g. 3
		// June 2024 gives "06-03-2024".
		if ( currentMonth < 10 ) { currentDateString = "0" + currentMonth + "-"; }
        else { currentDateString = currentMonth + "-"; }
        if ( currentDay < 10 ) { currentDateString = currentDateString + "0" + currentDay + "-"; }
        else { currentDateString = currentDateString + currentDay + "-"; }
        currentDateString = currentDateString + currentYear;
		
		// load news text
		StartCoroutine(LoadNewsText());
    }

    public void Update()
    {
    }

    public void ClickLink()
    {
        Application.OpenURL ( newsGUITextureLink );
    }

    public void ActivateNews()
    {
        // Title buttons and swiping stay off while the popup is open; Close turns them back on.
        titleScreenControllerScript.DisableButtons();
        titleScreenControllerScript.DisableSwipe();
        popupController.Activate();
    }
	
	// code for deactivating news section
	public void Close()
    {
        titleScreenControllerScript.EnableButtons();
        titleScreenControllerScript.EnableSwipe();
        popupController.Deactivate();
        // Only news that actually loaded marks today as seen; if loading is still running or
        // failed, the unread marker stays.
        if ( newsGUIText.text != loadingMessage && newsGUIText.text != newsFailedMessage )
        {
            PlayerPrefs.SetString ( "lastNewsCheck" , currentDateString );
            newNewsGUITexture.enabled = false;
        }
	}
    
    public System.Collections.IEnumerator LoadNewsText ()
    {
        WWW www = new WWW ("https://news.example/media/mobile_news/news_for_tree.txt");
        yield return www;
        // An empty or null error means the download succeeded; otherwise the failure message
        // replaces "Loading...".
        if (string.IsNullOrEmpty(www.error))
            StartCoroutine(ParseNewsText(www.text));
        else
            newsGUIText.text = newsFailedMessage;
    }

    public System.Collections.IEnumerator ParseNewsText ( string newsRawText )
    {
		// parse all the text parameters from the text file
		string newsDate = GetTextBetweenTag ( newsRawText ,  "date" );
		string newsImage = GetTextBetweenTag ( newsRawText , "image" );
		string newsText = GetTextBetweenTag ( newsRawText , "text" );
        string newsiOSLink = GetTextBetweenTag ( newsRawText , "ioslink" );
        string newsAndroidLink = GetTextBetweenTag ( newsRawText , "androidlink" );
        string newsDefaultLink = GetTextBetweenTag ( newsRawText , "defaultlink" );
		// Every tag must be present, or nothing is shown and the unread marker keeps its state.
		if (newsDate == errorString || newsImage == errorString || newsText == errorString 
			|| newsiOSLink == errorString || newsAndroidLink == errorString || newsDefaultLink == errorString)
		{
			this.newsGUIText.text = newsFailedMessage;
			yield break;
		}	
		
		//break date into yyyymmdd
		int newsYear = int.Parse( newsDate.Substring( 6 , 4 ));
		int newsMonth = int.Parse( newsDate.Substring( 0 , 2));
		int newsDay = int.Parse ( newsDate.Substring ( 3 , 2));

		//check for last date news was viewed
        string lastNewsCheck = PlayerPrefs.GetString ( "lastNewsCheck" );
		// is some data
		if ( lastNewsCheck != string.Empty ) {
			// The stored date is in the same format, written only by Close.
			int lastNewsCheckYear = int.Parse ( lastNewsCheck.Substring( 6 , 4 ));
			int lastNewsCheckMonth = int.Parse( lastNewsCheck.Substring( 0 , 2));
			int lastNewsCheckDay = int.Parse ( lastNewsCheck.Substring ( 3 , 2));
			
			// if there is a new year for new news - new news
			if (newsYear > lastNewsCheckYear )
                newNewsGUITexture.enabled = true;
			// same year but new month - new news
			else if ( newsYear == lastNewsCheckYear && newsMonth > lastNewsCheckMonth )
                newNewsGUITexture.enabled = true;
			// same year, same month but more recent day - new news
			else if ( newsYear == lastNewsCheckYear && newsMonth == lastNewsCheckMonth && newsDay > lastNewsCheckDay)
                newNewsGUITexture.enabled = true;
			// otherwise no new news
			else
                newNewsGUITexture.enabled = false;
		}
		// no data, so new news
		else {
            // With no stored date, any news counts as unread.
            newNewsGUITexture.enabled = true;
		}		
        
		// date ok, image ok, text ok - let's try to load the image:
		WWW www = new WWW ( newsImage );
		yield return www;
        newsGUITextureLink = newsDefaultLink;
#if UNITY_IOS
        newsGUITextureLink = newsiOSLink;
#elif UNITY_ANDROID
        newsGUITextureLink = newsAndroidLink;
#endif
		if (string.IsNullOrEmpty(www.error))
		{
            newsGUITexture.texture = www.texture;
            newsGUITexture.enabled = true;
			this.newsGUIText.text = newsText;
		}
		else
			this.newsGUIText.text = newsFailedMessage;
	}

    public string GetTextBetweenTag ( string fullText , string tagName)
    {
        string openTag = "<" + tagName + ">";
        string closeTag = "</" + tagName + ">";
        
        int openTagPosition = fullText.IndexOf( openTag );
        if (openTagPosition == -1)
            return errorString;
        
        // Finds the first closing tag anywhere, so each tag name may appear only once in the file.
        int closeTagPosition = fullText.IndexOf ( closeTag );
        if (closeTagPosition == -1)
            return errorString;
        
        // Skips the opening tag: "<date>" is the name length plus 2 characters.
        openTagPosition = openTagPosition + tagName.Length + 2;
        string result = fullText.Substring ( openTagPosition , ( closeTagPosition - openTagPosition ) );
        return result;
    }
}
