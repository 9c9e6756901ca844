/*
 * Tutorial overlay for the first two levels, shown when the Tutorial phase begins. Level 0 steps
 * through pages_level0, one page per click or gaze, and after the last page hides the overlay and
 * performs Start. Level 1 shows a single page that the first click dismisses, also performing
 * Start. Other levels show nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Panel_Tutorial : Panel, IPointerClickHandler
{
    public GameObject image_base;
    public GameObject[] pages_level0;
    public GameObject page_level1;

    int pageId;

    public override void Init()
    {
        GameManager.instance.perform_state_Event -= OnStateChange;
        GameManager.instance.perform_state_Event += OnStateChange;

        SetDefault();
    }

    public override void SetDefault()
    {
        for (int i = 0; i < pages_level0.Length; i++)
        {
            pages_level0[i].SetActive(false);
        }

        page_level1.SetActive(false);

        image_base.SetActive(false);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (LevelData.curLevel == 0)
        {
            ShowPage_Level0();
            // pageId is incremented after each page is shown, so it names the page the next click
            // will show.
            pageId++;
        }
        else if(LevelData.curLevel == 1)
        {
            image_base.SetActive(false);
            page_level1.SetActive(false);
            GameManager.Perform(GameManager.Translate.Start);
        }
    }
    
    public void OnPointerGaze()
    {
        // Gaze reuses the click path; the event data is never read, so null is passed.
        OnPointerClick(null);
    }

    void OnStateChange(GameManager.Translate tran)
    {
        switch (tran)
        {
            case GameManager.Translate.Tutorial:
                if (LevelData.curLevel == 0)
                {
                    pageId = 0;
                    image_base.SetActive(true);
                    ShowPage_Level0();
                    pageId++;
                }
                else if (LevelData.curLevel == 1)
                {
                    image_base.SetActive(true);
                    ShowPage_Level1();
                }

                break;


            default:
                break;
        }
    }

    void ShowPage_Level0()
    {
        // With three pages: the Tutorial phase shows page 0, clicks show pages 1 and 2, and the
        // third click (pageId 3) hides page 2 and starts play.
        if(pageId >= pages_level0.Length)
        {
            pages_level0[pages_level0.Length - 1].SetActive(false);
            image_base.SetActive(false);
            GameManager.Perform(GameManager.Translate.Start);
            return;
        }

        for (int i = 0; i < pages_level0.Length; i++)
        {
            if(i == pageId)
            {
                pages_level0[i].SetActive(true);
            }
            else
            {
                pages_level0[i].SetActive(false);
            }
        }
    }

    void ShowPage_Level1()
    {
        page_level1.SetActive(true);
    }
}
