/*
 * Draws the desktop splash screen with Unity's immediate-mode GUI. Awake sets the platform to
 * desktop if it is unknown, and Update quits on any other platform. When a RENMEREN session is
 * online, OnGUI asks once for the download list. If the first download is newer than the running
 * product, it asks for that download's URL, and the update button appears only after that reply
 * arrives. An online session jumps into the menu level once, guarded by a static flag that logout
 * clears. The screen also offers logout and opens the user guide PDF.
 */
using UnityEngine;

public class Splash : MonoBehaviour
{
    #region Variables
    public Texture background;
    public Rect buttonRect = new Rect(300, 350, 200, 35);
    public GUIStyle buttonStyle;
    public GUIStyle descriptionTextStyle;
    public GUIStyle versionTextStyle;
    public GUIStyle nameTextStyle;
    public GUIStyle updateTextStyle;
    public GUIStyle updateButtonStyle;
    public GUIStyle PDFButtonStyle;    
    
    public Rect PDFButtonRect;
    
    /// <summary>
    /// The flag is static, so it survives reloads of this level. Coming back to the splash after
    /// the first automatic jump will not jump again until logout clears it.
    /// </summary>
    static bool bAutoKickedIntoMenuAlready = false;
    
    bool bShowUpdateButton;
    bool bVersionCheckAlreadyRun;
    string downloadURL = string.Empty;
    string updateVersion = string.Empty;
    
    #endregion

    #region Unity API
    void Awake()
    {
        if (PlatformInfo.current.id == TPlatformType.unknown)
        {
        	PlatformInfo.current = PlatformInfo.Find(TPlatformType.desktop);
        }
        bShowUpdateButton = false;
        bVersionCheckAlreadyRun = false;
    }

    void Update()
    {
        if (PlatformInfo.current.id != TPlatformType.desktop)
        {
            Debug.LogError("Wrong platform");
            Application.Quit();
        }
    }

    void OnGUI()
    {
        if (Session.current is RENMEREN && !bVersionCheckAlreadyRun && Session.current.IsOnline())
        {
            // The flag is set before the asynchronous request. OnGUI can run several times per
            // frame, and the request must not be sent again.
            bVersionCheckAlreadyRun = true;
            ((RENMEREN)Session.current).ListVersions((downloads) => 
            { 
                // Only the first listed download is checked. Its version is stored even when it is
                // not newer, but it is shown only once the update button is enabled.
                updateVersion = downloads[0].version.ToString();
                
                // A positive CompareTo means the first download's version is later than the
                // running product's version.
                if (downloads[0].version.CompareTo(ProductInfo.current.version) > 0)
                {
                    ((RENMEREN)Session.current).GetDownloadUrl(downloads[0], (url) => { downloadURL = url; bShowUpdateButton = true; }); 
                }
            } );
        }
        
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), background);

        GUILayout.BeginArea(new Rect(0, 0, Screen.width, Screen.height));
        
        if (bShowUpdateButton)
        {
            GUILayout.BeginArea(new Rect(10, 10, 300, 200));
            GUILayout.BeginVertical();
          
            GUILayout.Label("NEW VERSION: " + updateVersion + " AVAILABLE!", updateTextStyle);
            if (GUILayout.Button(new GUIContent("DOWNLOAD NOW", string.Empty), updateButtonStyle))
            {
                // If no URL arrived, a fixed download page is opened instead.
                if (downloadURL == string.Empty)
                {
                    downloadURL = "http://www.downloads.example/activities/robot-virtual-worlds";    
                }
                
                Application.OpenURL(downloadURL);
            }
            
            GUILayout.EndVertical();
            GUILayout.EndArea();
        }
        
        GUILayout.Label("VERSION: " + ProductInfo.current.version, versionTextStyle);
        
        GUILayout.EndArea();

        GUILayout.BeginArea(buttonRect);
        GUILayout.BeginVertical();
        // Login or Start
        if (Session.current.IsOnline() && GUILayout.Button("START", buttonStyle))
        {
            Application.LoadLevel(ProductInfo.current.menuLevel);
        }
        //auto start, any login should go straight into menu level
        else if (Session.current.IsOnline() && !bAutoKickedIntoMenuAlready)
        {
        	bAutoKickedIntoMenuAlready = true;
        	Application.LoadLevel(ProductInfo.current.menuLevel);
        }

        if (Session.current.IsOnline())
        {
            if (GUILayout.Button(Session.current.IsOnline() ? "LOG OUT" : "LOGIN", buttonStyle))
            {
                // Replacing the session with NullSession logs the user out. Clearing the flag lets
                // the next login jump into the menu again.
                Session.current = new NullSession();
                bAutoKickedIntoMenuAlready = false;
            }
        }
        if (Session.current.IsOnline())
        {
            GUILayout.Label("Currently logged in as:  " + Session.current.GetUserFullName(), nameTextStyle);
        }
        GUILayout.EndVertical();
        GUILayout.EndArea();
        
        GUILayout.BeginArea(PDFButtonRect);
        if (GUILayout.Button("User Guide", PDFButtonStyle))
        {
            // For a dataPath of ".../Game/Game_Data", basePath is ".../Game". The guide is then
            // looked for under basePath/documentbase.
            string basePath = System.IO.Path.GetDirectoryName(Application.dataPath);
            string path = System.IO.Path.Combine(System.IO.Path.Combine(basePath, ProductInfo.current.documentbase), "BeltwayUserGuide.pdf");
            Debug.Log("Opening document " + path);
            Application.OpenURL(path);
        }
        GUILayout.EndArea();
    }
    #endregion
}
