/*
 * Pages through download tips in a scroll view. Awake builds one page marker per tip title under
 * loadingParent and shows tip 0. Then, while the spring panel is active, Update derives the
 * current page from the scroll position and refreshes the markers and the title and body text.
 */
using UnityEngine;

using System.Collections.Generic;
using System;

/// <summary>
/// ロール中のリストを 任意の方向に流したい場合に利用するクラス
/// 内部のムーブメントはSpringPanelを利用するので、ドラッグした場合の
/// 加速は実装されていない。ドラッグ終了後に速度0で即座に移動するので
/// あしからず
/// </summary>
public class LoadingRollListAdviser : RollListAdviser
{
    public float rate;//現在の節目からどの程度動くと切り替えか
    public int max; //要素の最大数

    public UILabel text;
    public UILabel title;

    //箇条書き項目のプレハブへのリンク
    [HideInInspector] public List<UISprite> images;
    public GameObject pageSymbolPrefab;
    public UIGrid loadingParent;

    public float defaultWidth
    {
        get;
        private set;
    }

    //-------------------------------------------
    //  初期化
    //-------------------------------------------
    public override void Awake()
    {
        base.Awake();

        defaultWidth = scrollView.localPosition.x;
        // rate uses max as set before the next line replaces it with the tip count.
        rate = max / itemSize;

        max = GameConfig.downLoadTipsTitleList.Count;
        CreatePageSymbols(max);
        SetTips(0);
        ResetImages(0);
    }

    //-------------------------------------------
    //  箇条書き項目を動的生成する
    //-------------------------------------------
    private void CreatePageSymbols(int _pageCount)
    {
        // Markers are built only when images is empty, so existing entries are kept.
        if (images.Count > 0) return;
        for (int i = 0; i < _pageCount; i++)
        {
            Transform temp = ResourceManager.CreateObject<Transform>(pageSymbolPrefab, loadingParent.transform);
            temp.parent = loadingParent.transform;
            temp.localScale = Vector3.one;

            images.Add(temp.GetComponent<UISprite>());
        }
        // Setting maxPerLine to the count keeps all markers on one grid line.
        loadingParent.maxPerLine = _pageCount;
        loadingParent.Reposition();
    }

    //-------------------------------------------
    //  箇条書き項目を更新する
    //-------------------------------------------
    public void ResetImages(int _current)
    {
        foreach (UISprite temp in images)
        {
            temp.spriteName = "slide_paging_off";
        }
        // _current must index images; with an empty list this throws ArgumentOutOfRangeException.
        images[_current].spriteName = "slide_paging_on";
    }

    public void SetTips(int _targetIndex)
    {
        // An index past the end of either list gives string.Empty for that field.
        string tempTitleStr = GameConfig.downLoadTipsTitleList.Count > _targetIndex ?
            GameConfig.downLoadTipsTitleList[_targetIndex] : string.Empty;

        title.text = ed.GetLanguageData(tempTitleStr);

        string tempTextStr = GameConfig.downLoadTipsTextList.Count > _targetIndex ?
            GameConfig.downLoadTipsTextList[_targetIndex] : string.Empty;

        text.text = ed.GetLanguageData(tempTextStr);
    }

    public void Update()
    {
        if (springPanel.isActiveAndEnabled)
        {
            // The value is rounded to one decimal and then truncated, so -1.7 items gives -1. With
            // itemSize 600 and max 5, x = -1200 gives page 2, while x = +1200 gives 2 - 5 = -3,
            // which is page 3. A max of 0 throws DivideByZeroException.
            double temp = System.Math.Round(scrollView.localPosition.x / itemSize, 1);
            target = ((int)temp) % max;
            target = Mathf.Abs(target > 0 ? target - max : target);

            ResetImages(target);
            SetTips(target);
        }
    }
}
