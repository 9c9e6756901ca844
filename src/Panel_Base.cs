/*
 * Drives the lobby: shows the saved star and endless totals, builds two strips of level cards, and
 * keeps them scrolled together by the phone gyroscope or by dragging. GyroCtrl keeps one instance
 * per strip in a shared dictionary plus static offset state; Init fills it, Update computes a
 * per-frame delta_x from the gyro or from the dragged strip, and LateUpdate applies it to every
 * strip. Gyro control resumes once nothing is held and both scroll speeds drop below 30.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using PathologicalGames;

public class Panel_Base : Panel
{
    public GameObject prefab_lobbyCard;
    public ScrollRect[] scrollRects;

    public Button btn_play;
    public Button btn_noads;
    public Button btn_gameCenter;
    public Button btn_shop;
    public Toggle toggle_VR;

    public Text totalStars;
    public Text endlessScore;

    public RectTransform[] movingParts;

    float speed = 40;

    public override void Init()
    {
        btn_noads.onClick.AddListener(OnClick_BuyNoAds);
        btn_play.onClick.AddListener(OnClick_Play);
        totalStars.text = GameData.totalStars.ToString();
        endlessScore.text = GameData.endlessScore.ToString();

        // Clearing first drops any strips registered earlier before indices 0 and 1 are created
        // again.
        GyroCtrl.dic.Clear();
        GyroCtrl.isGyroCtrl = true;

        for (int i = 0; i < 2; i++)
        {
            GyroCtrl.CreateInstance(i);
            GyroCtrl.dic[i].Init(this, movingParts[i], GameData.levelCount, prefab_lobbyCard);
        }

        if (GameData.highestLevel > 0)
        {
            On_toggle_lobbyCard_on(GameData.selectedLevel, this);
        }

        // The initial offset grows with highestLevel: with 8 it is -(2)*210-100 = -520, which
        // SyncPosition applies because last_x was just reset to 0.
        GyroCtrl.delta_x = -(GameData.highestLevel - 6) * 210 - 100;

        GyroCtrl.SyncPosition();

        toggle_VR.isOn = GameData.isVRMode;

        // 不做回购 & 设置 V1.2
        btn_gameCenter.gameObject.SetActive(false);
        btn_noads.gameObject.SetActive(false);
        btn_shop.gameObject.SetActive(false);
    }

    void Update()
    {
        if(GyroCtrl.isGyroCtrl)
        {
            GyroCtrl.Update_delta_x_ByGyro(speed);
        }
        else
        {
            GyroCtrl.Update_delta_x_ByScroll();

            // Input.anyKey also counts mouse buttons, so the handoff waits until a mouse drag is
            // released.
            if (!Input.anyKey)
            {
                float v_0 = Mathf.Abs(scrollRects[0].velocity.x);
                float v_1 = Mathf.Abs(scrollRects[1].velocity.x);

                // Both strips must slow below 30 units per second on x before inertia is cut and
                // the gyro takes over.
                if (v_0 < 30 && v_1 < 30)
                {
                    scrollRects[0].StopMovement();
                    scrollRects[1].StopMovement();
                    GyroCtrl.isGyroCtrl = true;
                }
            }
        }
    }

    /// <summary>
    /// Runs after Update, so the delta computed this frame is applied once to all strips.
    /// </summary>
    void LateUpdate()
    {
        GyroCtrl.SyncPosition();
    }

    /// <summary>
    /// Records index as the selected level and switches that card's toggle on in both strips; index
    /// must be below the card count.
    /// </summary>
    public static void On_toggle_lobbyCard_on(int index, Panel_Base panel_base)
    {
        GameData.selectedLevel = index;

        for (int i = 0; i < 2; i++)
        {
            var toggle = GyroCtrl.dic[i].lobbyCards[index].toggle;

            if (!toggle.isOn)
            {
                toggle.isOn = true;
            }
        }
    }

    void OnClick_Play()
    {
        SceneManager.LoadScene("GameScene Android");
    }

    void OnClick_BuyNoAds()
    {

    }

    public void OnClickBtn_Buy()
    {
        Debug.Log(" 已经在按钮上设置 ");
    }

    public void OnClickBtn_Setting()
    {
        Debug.Log(" 已经在按钮上设置 ");
    }

    public void OnClickToggle_VR(bool value)
    {
        GameData.isVRMode = value;
    }

    /// <summary>
    /// Per-strip data lives in instances, while offset, limits and mode are static and shared, so
    /// the limits come from whichever strip ran Init last.
    /// </summary>
    public class GyroCtrl : InstancesDic<GyroCtrl>
    {
        public Panel_Base panel_base;
        public LobbyCard[] lobbyCards;
        public ToggleGroup toggleGroup;

        public RectTransform movingPart;
        public int dir;

        public static bool isGyroCtrl;
        public static float delta_x;
        static float last_x;
        static float limit_R;
        static float limit_L;

        /// <summary>
        /// Panel_Base 初始化时调用Init
        /// </summary>
        public void Init(Panel_Base panel_base, RectTransform rectTran, int childCount, GameObject prefab)
        {
            this.panel_base = panel_base;
            movingPart = rectTran;
            // dir is the x scale cast to int, e.g. -1 for a flipped strip, and negates every
            // offset applied to it.
            this.dir = (int)movingPart.localScale.x;
            toggleGroup = rectTran.GetComponent<ToggleGroup>();
            last_x = 0;
            // Leaves 450 units from each edge: a 2000-wide strip gives limit_R 550 and limit_L
            // -550.
            limit_R = rectTran.sizeDelta.x / 2 - 450;
            limit_L = -limit_R;

            lobbyCards = new LobbyCard[childCount];

            for (int i = 0; i < childCount; i++)
            {
                var obj = Object.Instantiate(prefab, rectTran, false);
                lobbyCards[i] = obj.GetComponent<LobbyCard>();

                Sprite sp_face = GameRes.GetFaceSprite(i);
                lobbyCards[i].Init(panel_base, toggleGroup, i, sp_face);
            }
        }

        public static void Update_delta_x_ByGyro(float speed)
        {
            // Gyro y rate times speed is this frame's step, e.g. 0.5 rad/s * 40 = 20; a step that
            // would push strip 0 past a limit is zeroed rather than clamped.
            delta_x = Input.gyro.rotationRateUnbiased.y * speed;

            if(delta_x > 0)
            {
                if(delta_x + dic[0].movingPart.localPosition.x > limit_R)
                {
                    delta_x = 0;
                }
            }

            if (delta_x < 0)
            {
                if (delta_x + dic[0].movingPart.localPosition.x < limit_L)
                {
                    delta_x = 0;
                }
            }
        }

        public static void Update_delta_x_ByScroll()
        {
            for (int i = 0; i < count; i++)
            {
                // Recovers the drag movement as the strip position minus the last applied offset,
                // undone by dir; e.g. dir -1, position -130, last_x 100 gives (-130+100)*-1 = 30.
                // The first strip with a non-zero change wins.
                delta_x = (dic[i].movingPart.localPosition.x - last_x * dic[i].dir) * dic[i].dir;

                if (delta_x != 0)
                {
                    break;
                }
            }
        }

        public static void SyncPosition()
        {
            if (delta_x == 0) return;

            last_x = delta_x + last_x;

            for (int i = 0; i < count; i++)
            {
                dic[i].TranslateX(last_x);
            }
        }

        private void TranslateX(float x)
        {
            movingPart.localPosition = new Vector3(x * dir, movingPart.localPosition.y, 0);
        }
    }
}
