/*
 * Pause panel that shows battle names and stats, with three buttons labelled in Start. SetText
 * stores six strings and calls Read, which lays out the names on newName and creates the four stat
 * texts on first use, reusing them afterwards. ButtonMesssage opens the option view, opens a quit
 * alert wired to the two confirm handlers, or closes the panel.
 */
using UnityEngine;

public class BanPauseView : MonoBehaviour {
    /// <summary>
    /// These stay null until Read's first call creates them; later calls only change their text.
    /// </summary>
    private TextMesh text_BigName = null;
    private TextMesh text_SmallName = null;
    private TextMesh text_BattleProcess;
    private TextMesh text_Exp = null;
    private TextMesh text_Coin = null;
    private TextMesh text_Pets = null;
    public GameObject go_BigNamePos;
    public GameObject go_SmallNamePos;
    public GameObject go_BattleProcess;
    public GameObject go_ExpPos;
    public GameObject go_CoinPos;
    public GameObject go_PetsPos;
    public GameObject go_BluePos;
    public GameObject go_RedPos;
    public GameObject go_GreenPos;
    public GameObject prefab_Text;
    /// <summary>
    /// Applied to each stat text before parenting, so a prefab scale of 1 becomes 1.2.
    /// </summary>
    public float f_Scale_1 = 1.2f;
    public float f_Scale_2 = 1.5f;
    private string str_BigName;
    private string str_SmallName;
    private string str_Wave;
    private string str_Gold;
    private string str_Exp;
    private string str_Box;

    public SysFontText newName;

    /// <summary>
    /// Call again to update the panel; no new objects are created after the first call.
    /// </summary>
    public void SetText(string bigName, string smallName, string wave, string gold, string exp, string box)
    {
        str_BigName = bigName;
        str_SmallName = smallName;
        str_Wave = wave;
        str_Gold = gold;
        str_Exp = exp;
        str_Box = box;
        Read();
    }

    void Update()
    {
        // Escape closes the panel like the Green button, but not while the account manager's
        // isTutorialStarted flag is set.
        if (Input.GetKeyDown(KeyCode.Escape) && !GooglePlusAccountManager.getInstance().isTutorialStarted)
        {
            BanOptionController.Instance.Out();
        }
    }

    void Start()
    {
        TextMesh go_Blue = EmptyLoad.CreateObj(prefab_Text).GetComponent<TextMesh>();
        go_Blue.transform.position = go_BluePos.transform.position;
        go_Blue.transform.parent = go_BluePos.transform;
        go_Blue.text = BanStringController.Instance.GetString(8);

        TextMesh go_Red = EmptyLoad.CreateObj(prefab_Text).GetComponent<TextMesh>();
        go_Red.transform.position = go_RedPos.transform.position;
        go_Red.transform.parent = go_RedPos.transform;
        go_Red.text = BanStringController.Instance.GetString(9);

        TextMesh go_Green = EmptyLoad.CreateObj(prefab_Text).GetComponent<TextMesh>();
        go_Green.transform.position = go_GreenPos.transform.position;
        go_Green.transform.parent = go_GreenPos.transform;
        go_Green.text = BanStringController.Instance.GetString(10);
    }

    /// <summary>
    /// Returns length spaces; for example, 3 gives three spaces, and 0 or less gives an empty
    /// string.
    /// </summary>
    string GenerateSpace(int length)
    {
        string re = string.Empty;
        for (int i = 0; i < length; i++)
        {
            re += ' ';
        }

        return re;
    }

    void Read()
    {
        // In ball mode the names are centered, and the second line is two spaces, a dash and the
        // small name. Otherwise they are left-aligned: with big name "Ann" the text is "Ann VS", a
        // line break, five spaces, then the small name.
        if (BanBattle.g_B_UseBall)
        {
            newName.Alignment = SysFont.Alignment.Center;
            newName.Text = str_BigName + "\n" + GenerateSpace(2) + "-" + str_SmallName;
        }
        else
        {
            newName.Alignment = SysFont.Alignment.Left;
            newName.Text = str_BigName + " VS\n" + GenerateSpace(str_BigName.Length + 2) + str_SmallName;
        }

        // Each stat text is created once on demand, scaled by f_Scale_1 and placed on its anchor.
        if (text_BattleProcess == null)
        {
            text_BattleProcess = EmptyLoad.CreateObj(prefab_Text).GetComponent<TextMesh>();
            text_BattleProcess.transform.localScale *= f_Scale_1;
            text_BattleProcess.transform.position = go_BattleProcess.transform.position;
            text_BattleProcess.transform.parent = go_BattleProcess.transform;
        }
        text_BattleProcess.text = str_Wave;

        if (text_Exp == null)
        {
            text_Exp = EmptyLoad.CreateObj(prefab_Text).GetComponent<TextMesh>();
            text_Exp.transform.localScale *= f_Scale_1;
            text_Exp.transform.position = go_ExpPos.transform.position;
            text_Exp.transform.parent = go_ExpPos.transform;
        }
        text_Exp.text = str_Exp;

        if (text_Coin == null)
        {
            text_Coin = EmptyLoad.CreateObj(prefab_Text).GetComponent<TextMesh>();
            text_Coin.transform.localScale *= f_Scale_1;
            text_Coin.transform.position = go_CoinPos.transform.position;
            text_Coin.transform.parent = go_CoinPos.transform;
        }
        text_Coin.text = str_Gold;

        if (text_Pets == null)
        {
            text_Pets = EmptyLoad.CreateObj(prefab_Text).GetComponent<TextMesh>();
            text_Pets.transform.localScale *= f_Scale_1;
            text_Pets.transform.position = go_PetsPos.transform.position;
            text_Pets.transform.parent = go_PetsPos.transform;
        }
        text_Pets.text = str_Box;
    }

    /// <summary>
    /// Buttons the messsage.
    /// </summary>
    /// <param name="temp">Temp.</param>
    void ButtonMesssage(GameObject temp)
    {
        switch (temp.name)
        {
            case "Blue":
                BanOptionController.Instance.In(BanOptionController.Instance.go_OptionView);
                // Pushes the current speed flag so the opened panel's speed indicators match it.
                BanOptionController.Instance.go_OptionView.GetComponent<BanOptionView>().SetAddSpeed(BanGameData.b_BattleAddSpeedEnable);
                break;
            case "Red":
                BanOptionController.Instance.In(BanOptionController.Instance.go_AlertView);
                BanAlertView t_AlertView = BanOptionController.Instance.go_AlertView.GetComponent<BanAlertView>();
                t_AlertView.SetText(BanAlertView.TextType.QuitConfirm);
                // ResumeDelegate runs before the two handlers are added with +=. Keep that order,
                // so that nothing it does to the alert's delegates happens after they are
                // attached.
                t_AlertView.ResumeDelegate();
                t_AlertView.myYesDelegate += QuitConfirmYes;
                t_AlertView.myNoDelegate += QuitConfirmNo;
                break;
            case "Green":
                BanOptionController.Instance.Out();
                break;
        }
    }

    void QuitConfirmYes()
    {
		// Both confirm handlers clear the tutorial flag, which lets Escape close the pause panel
		// again; Yes sets the game state before Quit runs.
		GooglePlusAccountManager.getInstance().isTutorialStarted = false;
        TALVENODataManager.getInstance().mGameState = TALVENODataManager.GAME_DATA.ExitAdventure;

        GamingUI.St_Self.Quit();
    }
    void QuitConfirmNo()
    {
		GooglePlusAccountManager.getInstance().isTutorialStarted = false;
        BanOptionController.Instance.Out();
    }
}
