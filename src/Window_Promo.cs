/*
 * Shows a paged grid of promo icons, one per image file found in the promo folder, and reports
 * each showing to a remote counter. Init leads to InitPromo, which pauses auto-spin, posts the
 * count, builds the grid and records the icon and page counts. Dragging recomputes the current
 * page from the scroll position, and the arrow buttons spring the panel one page left or right.
 * Both paths share currentPage and the arrow visibility. Hiding the window restores auto-spin.
 */
using UnityEngine;
using System.Collections;
using OnePF;
using System.IO;
using System.Linq;
using System;

public class Window_Promo : WindowBase
{

    public int iconsPerPage = 12;
    /// <summary>
    /// Static, so unsent showings add up across windows until a post succeeds.
    /// </summary>
    static int counts = 0;
    int iconsAmount;
    int currentPage;
    int pageLength;
    /// <summary>
    /// Base panel position for page 0; each further page is 1010 units further left.
    /// </summary>
    private readonly int offsetX = -375;
    private readonly int offsetY = 250;
    public static readonly string COUNT_URL = "http://otherapps.promo-host.example/ads/shown.json";
    public GameObject DraggablePanel;
    public UIGrid grid;
    public PromoItem blankItem;
    public GameObject ButtonLeft;
    public GameObject ButtonRight;
    bool autoMode;
    bool blocked;

    void OnEnable()
    {
        // Subscribed on enable and removed on disable so a re-enabled window never holds the
        // handler twice.
        DraggablePanel.GetComponent<UIDraggablePanel>().onDrag += DragListener;
    }

    void OnDisable()
    {
        DraggablePanel.GetComponent<UIDraggablePanel>().onDrag -= DragListener;
    }


    protected override float get_shadow_alfa()
    {
        return 0.88f;
    }

    public override EGameWindow GetWindowType()
    {
        return EGameWindow.wnd_promo;
    }

    public override void Init(object init_params)
    {
        InitPromo(PromoController.promos_array);
    }

    public void InitPromo(JSON[] promos)
    {
        // Saved so hide can restore auto-spin and resume spinning.
        autoMode = UIAutoSpinButton.AutoMode;
        UIAutoSpinButton.AutoMode = false;

        PostShowCount();

        ButtonLeft.SetActive(false);
        ButtonRight.SetActive(false);
        // The template stays outside the grid and inactive, so clones start inactive and it is
        // never laid out as an icon.
        blankItem.transform.parent = transform;
        blankItem.gameObject.SetActive(false);

        var imagePaths = Directory.GetFiles(PromoController.FullPath).Where(x => x.EndsWith(PromoController.Extension)).ToArray();

        iconsAmount = imagePaths.Length;

        if (iconsAmount > iconsPerPage)
        {
            grid.arrangement = UIGrid.Arrangement.Vertical;
            grid.maxPerLine = 3;

            ButtonRight.SetActive(true);
            // Rounded up: 30 files give 3 pages, 24 give 2.
            pageLength = (imagePaths.Length + iconsPerPage - 1) / iconsPerPage;
            for (int i = 0; i < pageLength; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    for (int k = 0; k < 3; k++)
                    {
                        var item = Instantiate(blankItem.gameObject) as GameObject;
                        item.transform.parent = grid.transform;
                        item.transform.localScale = Vector3.one;
                        string path;
                        try
                        {
                            // Fills each page column by column: page 1, row 2, column 1 gives 2 +
                            // 4 + 12 = 18.
                            path = imagePaths[j + (4 * k) + (12 * i)];

                        }
                        catch
                        {
                            // Past the last file the clone stays inactive, as cloned from the
                            // inactive template.
                            continue;
                        }
                        TransformTools.SetActiveRecursively(item, true);
                        item.transform.localPosition = Vector3.zero;
                        var pItem = item.GetComponent<PromoItem>();
                        pItem.Init(Path.GetFileName(path));
                    }
                }
            }
        }
        else
        {
            foreach (var path in imagePaths)
            {
                var item = Instantiate(blankItem.gameObject) as GameObject;
                TransformTools.SetActiveRecursively(item, true);
                item.transform.parent = grid.transform;
                item.transform.localScale = Vector3.one;
                item.transform.localPosition = Vector3.zero;
                var pItem = item.GetComponent<PromoItem>();
                pItem.Init(Path.GetFileName(path));
            }
        }
        grid.repositionNow = true;
    }

    void PostShowCount()
    {
        var os = "Android";

        WWWForm form = new WWWForm();
        // With two failed posts before a success, that post sends 3.
        form.AddField("showCount", ++counts);
        form.AddField("platform", os);
        form.AddField("package", NotificationUtils.getPackageName());
        WWW w = new WWW(COUNT_URL, form);
        StartCoroutine(Request(w));
    }

    IEnumerator Request(WWW www)
    {
        yield return www;
        if (www.error == null)
            counts = 0;
    }

    public override  void OnWindowShow()
    {
        //If too many promos -- do not open 
        if(iconsAmount <= 8)
        {
            base.OnWindowShow();
        }
    }

    public override void hide()
    {
        if (autoMode)
        {
            UIAutoSpinButton.AutoMode = autoMode;
            // Resumes the spin that was running when the promo opened.
            UISlotController.instance.Spin();
        }
        base.hide();
    }

    public void DragListener()
    {
        StartCoroutine(BlockButton(0.6f));

        if(pageLength <= 1)
        {
            return;
        }

        // With 3 pages and a position of 0.7, this gives 1.4, which rounds to page 1, so both
        // arrows show.
        var currCount = DraggablePanel.GetComponent<UIDraggablePanel>().VerticalPosition() * (pageLength - 1);
        currentPage = (int)Math.Round(currCount);

        if (currentPage == 0)
        {
            ButtonLeft.SetActive(false);
            ButtonRight.SetActive(true);
        }
        else if (currentPage == pageLength - 1)
        {
            ButtonRight.SetActive(false);
            ButtonLeft.SetActive(true);
        }
        else
        {
            ButtonRight.SetActive(true);
            ButtonLeft.SetActive(true);
        }
    }

    private IEnumerator BlockButton(float seconds)
    {
        blocked = true;
        yield return new WaitForSeconds(seconds);
        blocked = false;
    }

    public void LeftPage()
    {
        // Ignored while a spring animation is still moving the panel.
        if (DraggablePanel.GetComponent<SpringPanel>() != null)
            if (DraggablePanel.GetComponent<SpringPanel>().enabled) 
                return;

        if (!ButtonRight.active)
            ButtonRight.SetActive(true);

        // Pre-decrement: moving from page 2 to page 1 targets x = -375 - 1010 = -1385.
        var pos = new Vector3(offsetX - (1010 * --currentPage), offsetY, 0);
        SpringPanel.Begin(DraggablePanel, pos, 13);

        if (currentPage == 0)
            ButtonLeft.SetActive(false);
    }
    public void RightPage()
    {

        if (DraggablePanel.GetComponent<SpringPanel>() != null)
            if (DraggablePanel.GetComponent<SpringPanel>().enabled) 
                return;

        if (!ButtonLeft.active)
            ButtonLeft.SetActive(true);

        // Pre-increment: moving from page 1 to page 2 targets x = -375 - 2020 = -2395.
        var pos = new Vector3(offsetX - (1010 * ++currentPage), offsetY, 0);
        SpringPanel.Begin(DraggablePanel, pos, 13);

        if (currentPage == pageLength - 1)
            ButtonRight.SetActive(false);
    }
}
