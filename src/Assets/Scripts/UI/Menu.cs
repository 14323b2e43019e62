/*
 * Runs the title screen. On start it requests a time value from a web server and shows the login
 * page; Login and StartNewGame then move through the save and loading pages. StartNewGame fills
 * DataStorage for a fresh game and arms a half-second timer that Update uses to load scene index
 * 2. Pages are CanvasGroups: TabSwitcher hides the previous one and shows the new one.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using System;
using System.Collections;
using System.Globalization;
using TMPro;

public class Menu : MonoBehaviour
{
    public double gameEpochTime;
    public float loadDelayTime;

    [Header("Pages")]
    public CanvasGroup currentTab;
    public CanvasGroup loginPage;
    public CanvasGroup saveLoadGroup;
    public CanvasGroup loadingImage;
    public SaveLoadPage saveLoadPage;

    [Header("Login")]
    public TMP_InputField usernameInput;

    void Start()
    {
        StartCoroutine(GetServerTime());
        // Cleared so the first switch has nothing to hide.
        currentTab = null;
        TabSwitcher(loginPage);
    }

    void Update()
    {
        if (loadDelayTime > 0)
        {
            loadDelayTime -= Time.deltaTime;
            if (loadDelayTime <= 0)
            {
                // The timer stays at or below zero afterwards, so the scene loads only once.
                SceneManager.LoadScene(2);
            }
        }
    }

    public void TabSwitcher(CanvasGroup canvas)
    {
        if (currentTab != null)
        {
            currentTab.alpha = 0;
            currentTab.interactable = false;
            currentTab.blocksRaycasts = false;
        }
        canvas.alpha = 1;
        canvas.interactable = true;
        canvas.blocksRaycasts = true;
        currentTab = canvas;
    }

    public void Login()
    {
        string username = SaveLoadController.MakeValidFileName(usernameInput.text.Trim(), "_");
        // An input that is empty after trimming and MakeValidFileName stops here, without changing
        // the page.
        if (username == "")
        {
            return;
        }
        DataStorage.Username = username;
        saveLoadPage.LoadSaveBoxes(username);
        TabSwitcher(saveLoadGroup);
    }

    public void StartNewGame()
    {
        DataStorage.Save = null;
        DataStorage.StarterHero = new Hero(null, true);
        // Takes whatever gameEpochTime holds at this moment: the server or local value once the
        // request has finished.
        DataStorage.TimeStamp = gameEpochTime;
        TabSwitcher(loadingImage);
        loadDelayTime = 0.5f;
    }

    IEnumerator GetServerTime()
    {
        string url = "https://www.gametime.example/play/epochTime.php";

        UnityWebRequest webReq = UnityWebRequest.Get(url);

        webReq.timeout = 8;
        yield return webReq.SendWebRequest();

        // Accepts the response only if it parses as a number in invariant culture and is at least
        // 30. Otherwise, including after the 8-second timeout, the local UTC clock in Unix seconds
        // is used.
        if (double.TryParse(webReq.downloadHandler.text, NumberStyles.Float, CultureInfo.InvariantCulture, out double number) && number >= 30)
        {
            gameEpochTime = number;
        }
        else
        {
            gameEpochTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }
    }
}
