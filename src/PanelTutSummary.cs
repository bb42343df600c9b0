/*
 * Pauses the game by setting Time.timeScale to 0 while the panel exists, and restores 1 when it is
 * destroyed. The home button either loads HomeScene or destroys the panel, whichever
 * SetCloseToGoHome or SetCloseNotGoHome last chose; both also relabel the button.
 */
using UnityEngine;

using UnityEngine.UI;

public class PanelTutSummary : ADownload
{
    private bool mCloseGoHome = true;

    // Use this for initialization
    void Start ()
    {
        Time.timeScale = 0;
    }
    
	// Update is called once per frame
	void Update () 
    {
	    
	}

    void OnDestroy()
    {
        Time.timeScale = 1;
    }

    public void SetCloseToGoHome()
    {
        transform.Find( "ButtonHome/Text" ).GetComponent<Text>().text = "Home";
        mCloseGoHome = true;
    }

    public void SetCloseNotGoHome()
    {
        transform.Find( "ButtonHome/Text" ).GetComponent<Text>().text = "Close";
        mCloseGoHome = false;
    }

    public void ButtonHome()
    {
        if( mCloseGoHome )
        {
            loadScene( "HomeScene" );
            return;
        }
        else
        {
            Destroy( gameObject );
        }
    }
}
