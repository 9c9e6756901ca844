/*
 * Loads card sprites per hero and builds the list of card configurations the deck draws from.
 * ResCfg describes a card as three layers, each a hero, part and sprite index into the loaded
 * sprite tree. GameRes turns those indices into sprites and exposes the inspector reward assets.
 * Access goes through the static instance, so the first GameRes must have run Awake.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only baseCfg.heroId is checked by CardIdentity.Setup: a negative one marks a card without
/// sprites.
/// </summary>
public struct ResCfg
{
    public CardType cardType;
    public RenderCfg baseCfg;
    public RenderCfg xCfg;
    public RenderCfg yCfg;

    public override string ToString()
    {
        return string.Format("[heroId={0}]", baseCfg.heroId);
    }
}

public class GameRes : MonoBehaviour
{
    public AudioClip playingClip;
    public AudioClip playing2Clip;
    public AudioClip prepareClip;
    public AudioClip changeCardClip;
    public AudioClip achieveClip;
    public AudioClip wrongClip;
    public AudioClip settleClip;
    public AudioClip buttonClip;

    public AudioClip slotsClip;
    public AudioClip dragonClip;
    public AudioClip dragonWinClip;
    public AudioClip playerWinClip;

    [Header("Inspector指定资源")]
    [SerializeField] private GameAsset _gameAsset;
    [SerializeField] private RewardAsset[] _rewardAssets;

    public static GameRes instance;
    public static GameAsset gameAssets { get { return instance._gameAsset; } }
    public static RewardAsset[] rewardAssets { get { return instance._rewardAssets; } }

    private ResTree<Sprite> spriteRes;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this);
            // Loading happens only in the surviving instance; a duplicate destroys itself.
            LoadCardSprites(GameData.levelCount);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void LoadCardSprites(int count)
    {
        spriteRes = new ResTree<Sprite>("Sprite/Cards");
        for (int i = 0; i < count; i++)
        {
            // spriteRes[i] addresses the hero folder just added, so hero ids double as indices.
            spriteRes.AddSubFolder("hero_" + i);
            // The order of these four subfolders sets part ids: 0 base, 1 x, 2 y, 3 face.
            spriteRes[i].AddSubFolder("base");
            spriteRes[i].AddSubFolder("x");
            spriteRes[i].AddSubFolder("y");
            spriteRes[i].AddSubFolder("face");
        }
        spriteRes.LoadResources();
    }

    public static List<ResCfg> GetRightConfigs()
    {
        List<ResCfg> list = new List<ResCfg>();
        // Hero-major order: entries 3h to 3h+2 belong to hero h, 36 in all, which lets Deck cap
        // draws by level.
        for (int i = 0; i < GameData.levelCount; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                ResCfg cfg = new ResCfg();
                cfg.cardType = CardType.Goal;

                cfg.baseCfg = new RenderCfg();
                cfg.baseCfg.heroId = i;
                cfg.baseCfg.partId = 0;
                cfg.baseCfg.spriteId = 0;

                cfg.xCfg = new RenderCfg();
                cfg.xCfg.heroId = i;
                cfg.xCfg.partId = 1;
                // The x and y layers share sprite index j, pairing the part 1 and part 2 images of
                // the same index.
                cfg.xCfg.spriteId = j;

                cfg.yCfg = new RenderCfg();
                cfg.yCfg.heroId = i;
                cfg.yCfg.partId = 2;
                cfg.yCfg.spriteId = j;

                list.Add(cfg);
            }
        }
        return list;
    }

    public static List<ResCfg> GetWrongConfigs()
    {
        List<ResCfg> list = new List<ResCfg>();
        for (int i = 0; i < GameData.levelCount; i++)
        {
            // The j loop repeats every combination, so each hero gives 12 entries, two copies of
            // each of 6, and entries 12h to 12h+11 belong to hero h.
            for (int j = 0; j < 2; j++)
            {
                for (int k = 1; k < 3; k++)
                {
                    for (int l = 0; l < 3; l++)
                    {
                        ResCfg cfg = new ResCfg();
                        cfg.cardType = CardType.Wrong;

                        cfg.baseCfg = new RenderCfg();
                        cfg.baseCfg.heroId = i;
                        cfg.baseCfg.partId = 0;
                        cfg.baseCfg.spriteId = 0;

                        cfg.xCfg = new RenderCfg();
                        cfg.xCfg.heroId = i;
                        // Both layers use the same part k, either both x images or both y images,
                        // unlike goal cards, which pair part 1 with part 2.
                        cfg.xCfg.partId = k;
                        cfg.xCfg.spriteId = l;

                        cfg.yCfg = new RenderCfg();
                        cfg.yCfg.heroId = i;
                        cfg.yCfg.partId = k;
                        cfg.yCfg.spriteId = l;

                        list.Add(cfg);
                    }
                }
            }
        }
        return list;
    }

    public static Sprite[] GetSprites(ResCfg cfg)
    {
        return instance._GetSprites(cfg);
    }

    private Sprite[] _GetSprites(ResCfg cfg)
    {
        // Returned in layer order base, x, y.
        Sprite[] sprites = new Sprite[3];
        sprites[0] = spriteRes[cfg.baseCfg.heroId][cfg.baseCfg.partId].res[cfg.baseCfg.spriteId];
        sprites[1] = spriteRes[cfg.xCfg.heroId][cfg.xCfg.partId].res[cfg.xCfg.spriteId];
        sprites[2] = spriteRes[cfg.yCfg.heroId][cfg.yCfg.partId].res[cfg.yCfg.spriteId];

        return sprites;
    }

    public static Sprite GetFaceSprite(int heroId)
    {
        return instance._GetFaceSprite(heroId);
    }

    private Sprite _GetFaceSprite(int heroId)
    {
        // First sprite of the face folder, part 3.
        return spriteRes[heroId][3].res[0];
    }
}
