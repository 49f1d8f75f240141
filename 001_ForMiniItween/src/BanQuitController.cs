/*
 * Shows a quit-confirmation alert and then either quits the application or dismisses itself. The
 * singleton is created on first access and parked off-screen at x = -4000. MyStart fills in the
 * alert, connects its yes and no delegates to Quit and NotQuit, and adds a box collider to the
 * main camera, which NotQuit removes again. The beenClicked flag lets only the first answer take
 * effect, including an answer given with the Escape key.
 */
using UnityEngine;

public class BanQuitController : BanViewConroller
{
    private static BanQuitController _Instance;
    
    public GameObject prefab_AlertView;
    private GameObject _go_AlertView;
    
    bool beenClicked;
    
    public static bool IsExist()
    {
        return _Instance != null;
    }
    
    public static BanQuitController Instance
    {
        get
        {
            if(_Instance == null)
            {
                _Instance = EmptyLoad.CreateObj(PrefabLoader.unPackLoader("UnPack/BanQuitController")).GetComponent<BanQuitController>();
                _Instance.transform.position = new Vector3(-4000,0,0);
            }
            // The instance is reactivated on every access, so a hidden instance comes back when it
            // is fetched again.
            _Instance.gameObject.SetActiveRecursively(true);
            return _Instance;
        }
    }
    
    public GameObject go_AlertView
    {
        get
        {
            if(_go_AlertView == null)
            {
                _go_AlertView = EmptyLoad.CreateObj(prefab_AlertView);
                // Parenting the alert under this object means DelayDestroy removes it together
                // with this object.
                _go_AlertView.transform.parent = this.transform;
            }
            return _go_AlertView;
        }
    }
    
    public void MyStart()
    {
        BanAlertView _BanAlertView = go_AlertView.GetComponent<BanAlertView>();
        _BanAlertView.SetText(StringsController.GetString(122),StringsController.GetString(123),
                              StringsController.GetString(125),StringsController.GetString(124)
                             );
        _BanAlertView.ResumeDelegate();
        _BanAlertView.myYesDelegate += Quit;
        _BanAlertView.myNoDelegate += NotQuit;
        In(_BanAlertView.gameObject);
        
        
        //add a Box in the main camera
        GameObject _go = GameObject.FindGameObjectWithTag("MainCamera");
        // The collider is 15 by 30 with zero depth, centred one unit in front of the camera, and
        // stays there until NotQuit destroys it.
        BoxCollider box =_go.AddComponent<BoxCollider>();
        box.center = Vector3.forward;
        box.size = new Vector3(15,30,0);
        
    }
    
    void Quit()
    {
        if(beenClicked)
            return;
        //save data
        if(EmptyLoad.str_LoadedLevelName == "Game")
        {
            onApplicationLaunched.SaveData(false);
            
        }
        onApplicationLaunched.OnPause(false);
        // This is set before QuitGame so that a second answer during shutdown is ignored.
        beenClicked = true;
        QuitGame();
    }
    
    private void QuitGame()
    {
        Application.Quit();
        // After Application.Quit, this reaches the current Android activity through UnityPlayer
        // and calls its cleanResources method.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");    
        AndroidJavaObject obj = jc.GetStatic<AndroidJavaObject>("currentActivity" );  
        obj.Call("cleanResources");
    }
    
    
    void NotQuit()
    {
        if(beenClicked)
            return;
        beenClicked = true;
        Out();
        // The object is destroyed half a second after Out is called, not at once.
        base.Invoke("DelayDestroy",0.5f);
        
        //Delete a Box in the main camera
        GameObject _go = GameObject.FindGameObjectWithTag("MainCamera");
        Object.Destroy(_go.GetComponent<BoxCollider>());
    }
    
    void DelayDestroy()
    {
        Object.Destroy(this.gameObject);
        

    }
    
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape counts as "no". Once any answer has been given, the beenClicked guard makes
            // later presses do nothing.
            NotQuit();
        }
    }
}
