using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The screens: home (with its new-home group), game HUD, game over, RV panel, maps and skins. One
/// screen shows at a time; the RV panel shows over the game.
/// </summary>
public class UIManager : MonoBehaviour
{
    public static UIManager Instance;

    [SerializeField]
    public EditorReferences references = new EditorReferences();

    private float _gameOverScore;
    private int _gameOverKills;
    private List<LevelListSlot> _levelSlots = new List<LevelListSlot>();
    private List<Button> _skinSlots = new List<Button>();

    void Awake()
    {
        Instance = this;
    }

    private void ShowOnly(GameObject screen)
    {
        foreach (GameObject s in new[] { references.Home, references.Game, references.GameOver, references.MapsScreen, references.SkinsScreen })
            s.SetActive(s == screen);
        references.RVPanel.gameObject.SetActive(false);
    }

    // Home

    public void Home()
    {
        ShowOnly(references.Home);
        references.VictoryFX.SetActive(false);
    }

    /// <summary>
    /// The new-home group (skin button, coins counter) follows EnableNewHome, the Maps button
    /// EnableMaps.
    /// </summary>
    public void SetNewHome()
    {
        references.NewHome.SetActive(GameManager.instance.EnableNewHome);
        references.MapsButton.SetActive(GameManager.instance.EnableMaps);
    }

    public void SetBestScore(float best)
    {
        references.BestScoreText.text = "Best: " + best.ToString("F2") + "%";
    }

    public void UpdateCoins(int coins)
    {
        references.CoinsText.text = coins.ToString();
        if (references.SkinsScreen.activeSelf)
            RefreshSkins();
    }

    // Game

    public void ShowGame()
    {
        references.SettingsBar.HideSettings();
        ShowOnly(references.Game);
        references.VictoryFX.SetActive(false);
        references.ScoreText.text = 0f.ToString("F2") + "%";
        references.GameBestBar.fillAmount = 0f;
        references.GameBestBarshadow.fillAmount = 0f;
        references.KillText.text = "Kills: 0";
        references.FeedbackText.gameObject.SetActive(false);
        foreach (Text row in references.RankingTexts)
            row.gameObject.SetActive(false);
    }

    /// <summary>
    /// The score and the best bars, in the human's zone colours.
    /// </summary>
    public void UpdateScore(float score)
    {
        references.ScoreText.text = score.ToString("F2") + "%";
        references.GameBestBar.fillAmount = score / 100f;
        references.GameBestBarshadow.fillAmount = score / 100f;

        Player human = ZoneManager.instance.GetPlayerByID(1);
        if (human != null && human.PlayerZone != null)
        {
            references.GameBestBar.color = human.PlayerZone.Color;
            references.GameBestBarshadow.color = human.PlayerZone.ShadowColor;
        }
    }

    public void UpdateKillCount(int kills)
    {
        references.KillText.text = "Kills: " + kills;
    }

    /// <summary>
    /// Pops the message in, then hides it after a second; a new message replaces the current one.
    /// </summary>
    public void PlayFeedback(string text, Color color)
    {
        Text feedback = references.FeedbackText;
        feedback.text = text;
        feedback.color = color;
        feedback.gameObject.SetActive(true);
        feedback.transform.localScale = Vector3.one * 0.5f;
        feedback.transform.DOScale(1f, 0.2f);

        CancelInvoke("HideFeedback");
        Invoke("HideFeedback", 1f);
    }

    private void HideFeedback()
    {
        references.FeedbackText.gameObject.SetActive(false);
    }

    /// <summary>
    /// Lists the living players by zone share; the leader is king and wears the crown, unless
    /// crowns are disabled.
    /// </summary>
    public void UpdateRanking()
    {
        List<Player> living = new List<Player>();
        foreach (Player p in ZoneManager.instance.Players)
        {
            if (p != null && p.gameObject.activeSelf)
                living.Add(p);
        }
        living.Sort((a, b) => b.ZonePercent.CompareTo(a.ZonePercent));

        for (int i = 0; i < living.Count; i++)
        {
            Player p = living[i];
            p.IsKing = i == 0;
            if (p.Crown)
                p.Crown.SetActive(p.IsKing && !GameManager.instance.CrownDisabled);
        }

        for (int i = 0; i < references.RankingTexts.Count; i++)
        {
            Text row = references.RankingTexts[i];
            row.gameObject.SetActive(i < living.Count);
            if (i < living.Count)
            {
                row.text = (i + 1) + ". " + living[i].PlayerName + " " + living[i].ZonePercent.ToString("F2") + "%";
                row.color = living[i].PlayerZone != null ? living[i].PlayerZone.ScoreColor : Color.white;
            }
        }
    }

    // Game over

    public void SetGameOverScore(float score, int kills)
    {
        _gameOverScore = score;
        _gameOverKills = kills;
    }

    /// <summary>
    /// Shows the kept score and kills; with coins enabled the reward for them is added and shown.
    /// </summary>
    public void ShowGameOver(bool drawing, Player winner)
    {
        ShowOnly(references.GameOver);

        if (winner != null)
        {
            // The winner's run ends here: its best is kept and it leaves the arena with no second
            // game over.
            winner.CheckBestScore();
            winner.KillPlayer(false, true);
        }

        references.GameOverTitleText.text = winner != null ? "Victory!" : "Game Over";
        references.GameOverScoreText.text = _gameOverScore.ToString("F2") + "%";
        references.GameOverKillsText.text = "Kills: " + _gameOverKills;
        references.GameOverBestText.text = "Best: " + GameManager.instance.BestScore.ToString("F2") + "%";

        bool coins = GameManager.instance.EnableCoins;
        references.GameOverCoinsText.gameObject.SetActive(coins);
        if (coins)
        {
            int reward = GameManager.instance.GetCoinsRewardFromScore(_gameOverScore) + GameManager.instance.GetCoinsRewardFromKill(_gameOverKills);
            GameManager.instance.AddCoins(reward);
            references.GameOverCoinsText.text = "+" + reward + " coins";
        }
    }

    /// <summary>
    /// The end-of-game copy of the zone is shown with the game-over screen.
    /// </summary>
    public void SetEndZone()
    {
        if (references.EndZone)
            references.EndZone.transform.SetParent(references.GameOver.transform);
    }

    // Rewarded video panel

    public void ShowRVPanel()
    {
        references.RVPanel.gameObject.SetActive(true);
        references.RVPanel.StartTimer();
    }

    public void HideRvPanel()
    {
        references.RVPanel.gameObject.SetActive(false);
    }

    // Maps

    /// <summary>
    /// One slot per level, made once from the slot prefab; each opening refreshes them. The first
    /// level and each one MapsManager has unlocked can be played.
    /// </summary>
    public void ShowMaps()
    {
        references.SettingsBar.HideSettings();
        ShowOnly(references.MapsScreen);

        List<MapDatas> levels = MapsManager.Instance.GetLevelList();
        for (int i = 0; i < levels.Count; i++)
        {
            if (i >= _levelSlots.Count)
            {
                LevelListSlot slot = Instantiate(references.LevelSlotPrefab, references.LevelSlotsParent);
                slot.name = "Level" + (i + 1);
                // Listeners are not copied by Instantiate: each clone gets its own.
                slot.GetComponent<Button>().onClick.AddListener(slot.SelectLevel);
                _levelSlots.Add(slot);
            }

            levels[i].m_Unlocked = i <= MapsManager.Instance.LastUnlockLevel();
            _levelSlots[i].Level = levels[i];
            _levelSlots[i].Index = i;
            _levelSlots[i].SetData();
        }
    }

    // Skins

    public void ShowSkins()
    {
        references.SettingsBar.HideSettings();
        ShowOnly(references.SkinsScreen);

        List<SkinData> skins = InventoryManager.instance.Skins;
        for (int i = _skinSlots.Count; i < skins.Count; i++)
        {
            Button slot = Instantiate(references.SkinSlotPrefab, references.SkinSlotsParent);
            string id = skins[i].id;
            slot.name = id;
            slot.onClick.AddListener(() => OnSkinTapped(id));
            _skinSlots.Add(slot);
        }
        RefreshSkins();
    }

    /// <summary>
    /// An unlocked skin is selected; a priced one is bought when the coins allow it.
    /// </summary>
    private void OnSkinTapped(string id)
    {
        InventoryManager inventory = InventoryManager.instance;
        if (inventory.IsUnlocked(id))
            inventory.SelectSkin(id);
        else
            inventory.BuySkin(id);
        RefreshSkins();
    }

    /// <summary>
    /// Each slot says selected, unlocked, its achievement's progress against the objective, or its
    /// price.
    /// </summary>
    private void RefreshSkins()
    {
        InventoryManager inventory = InventoryManager.instance;
        Achievement[] achievements = AchievementManager.instance.GetComponentsInChildren<Achievement>(true);

        for (int i = 0; i < _skinSlots.Count; i++)
        {
            SkinData skin = inventory.Skins[i];
            Button slot = _skinSlots[i];
            string state;
            bool interactable = true;

            if (skin.id == inventory.SelectedSkin)
                state = "Selected";
            else if (inventory.IsUnlocked(skin.id))
                state = "Unlocked";
            else
            {
                Achievement achievement = System.Array.Find(achievements, a => a.unlockableSkinId == skin.id);
                if (achievement != null)
                {
                    state = achievement.GetStringCurrentState() + " / " + achievement.GetObjective();
                    interactable = false;
                }
                else
                {
                    state = skin.price + " coins";
                    interactable = skin.price > 0 && GameManager.instance.CanSpendCoin(skin.price);
                }
            }

            slot.interactable = interactable;
            slot.GetComponentInChildren<Text>(true).text = skin.id + ": " + state;
        }
    }

    [System.Serializable]
    public class EditorReferences
    {
        // Home
        public GameObject Home;
        public GameObject NewHome;
        public GameObject SkinButton;
        public GameObject CoinsCounterContainer;
        public Text CoinsText;
        public GameObject MapsButton;
        public Text BestScoreText;
        public SettingsBar SettingsBar;

        // Game
        public GameObject Game;
        public Text ScoreText;
        public Image GameBestBar;
        public Image GameBestBarshadow;
        public Text KillText;
        public List<Text> RankingTexts = new List<Text>();
        public Text FeedbackText;
        public GameObject VictoryFX;
        public GameObject EndZone;

        // Game over
        public GameObject GameOver;
        public Text GameOverTitleText;
        public Text GameOverScoreText;
        public Text GameOverKillsText;
        public Text GameOverBestText;
        public Text GameOverCoinsText;

        public RVPanel RVPanel;

        // Maps
        public GameObject MapsScreen;
        public Transform LevelSlotsParent;
        public LevelListSlot LevelSlotPrefab;

        // Skins
        public GameObject SkinsScreen;
        public Transform SkinSlotsParent;
        public Button SkinSlotPrefab;
    }
}
