/*
 * Builds a full-screen darkening texture with a clear rectangular window over a tutorial target
 * and shows it through a UITexture on this object. SetMask draws and attaches it, and OnDestroy
 * frees the generated material and texture.
 */
using UnityEngine;

/// <summary>
/// チュートリアル用マスク。
/// </summary>
public class TutorialMask : MonoBehaviour
{
    /// <summary>
    /// UITexture
    /// </summary>
    private UITexture uiTexture;

    /// <summary>
    /// Runtime-made materials and textures are not released with the GameObject, so they are
    /// destroyed here.
    /// </summary>
    void OnDestroy()
    {
        UITexture uiTexutre = GetComponent<UITexture>();

        if (uiTexutre != null)
        {
            DestroyImmediate(uiTexutre.material);
            uiTexutre.material = null;

            DestroyImmediate(uiTexutre.mainTexture);
            uiTexutre.mainTexture = null;
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetMask(Rect hole, float mask_alpha)
    {
        // Centred hole coordinates shift by half of 750x1334 into texture pixels: a 100x100 hole
        // at (0,0) gives x 325..425 and y 617..717.
        int xmin = (int)(hole.x - hole.width / 2 + TutorialManager.TutorialWidth / 2);
        int ymin = (int)(hole.y - hole.height / 2 + TutorialManager.TutorialHeight / 2);
        int ymax = (int)(hole.y + hole.height / 2 + TutorialManager.TutorialHeight / 2);
        int xmax = (int)(hole.x + hole.width / 2 + TutorialManager.TutorialWidth / 2);

        // Mirrors y against the height, which swaps the order: 617..717 becomes ymin 717 and ymax
        // 617.
        ymin = (int)(TutorialManager.TutorialHeight - ymin);
        ymax = (int)(TutorialManager.TutorialHeight - ymax);

        PatternTexture pt = new PatternTexture(750, 1334);

        // Starts clear; the four black bands span the full width above ymax and below ymin and the
        // full height left of xmin and right of xmax, leaving the hole clear.
        pt.Fill(Color.clear);
        pt.Rectangle(Color.black, 0, 0, 750, ymax);
        pt.Rectangle(Color.black, 0, ymin, 750, 1334);
        pt.Rectangle(Color.black, 0, 0, xmin, 1334);
        pt.Rectangle(Color.black, xmax, 0, 750, 1334);
        pt.Draw();

        //------------------------------------------------------
        UITexture texture = gameObject.AddComponent<UITexture>();

        texture.mainTexture = pt.GetTexture();
        texture.material = ResourceManager.CreateMaterial(pt.GetTexture());
        texture.width = 750;
        texture.height = 1334;
        // Alpha sets the darkness; mask_alpha is on a 0-255 scale.
        texture.color = new Color(0f, 0f, 0f, mask_alpha / 255f); // アルファ値255.
        texture.depth = 0;
    }
}
