/*
 * A dialog with title and body labels and a row of CommonButtons. CreateButton instantiates the
 * requested number of buttons from buttonPrefab as children and initialises each one. It also
 * moves every transform of each button onto baseBg's layer, so they render with the dialog.
 * RemoveTutorialEvent later strips tutorial hooks from those buttons.
 */
using UnityEngine;

public class CommonDialogBase : MonoBehaviour 
{
	public UISprite baseBg;
	public UIPanel contents;
	public UISprite titleBg;
	public UILabel titleLabel;
	public UILabel bodyLabel;
	public GameObject buttonPrefab;

	// コンテンツ
	public CommonButton[] buttons;

	public int buttonOffsetY = 0;

	public CommonButton[] CreateButton(int number)
	{
		// Buttons can be created only once: a non-empty array returns null and leaves the existing
		// buttons as they are. A null array would throw here.
		if(buttons.Length > 0)
			return null;
		
		buttons = new CommonButton[number];
		
		for(int i = 0; i < number; i++)
		{
	 		CommonButton obj = GameObjectExtension.Instantiate<CommonButton>(buttonPrefab,this.transform);
			obj.Init();

			Transform[] trans = obj.GetComponentsInChildren<Transform>();
			foreach(Transform tr in trans)
			{
				tr.gameObject.layer = this.baseBg.gameObject.layer;
			}

			buttons[i] = obj;
		}

		return buttons;
	}

	// チュートリアルに登録させたボタンがある場合のチュートリアルイベント削除
	public void RemoveTutorialEvent()
	{
		foreach(CommonButton button in buttons)
		{
			// The setting component is created in CommonButton.Init, so it exists for every button
			// made by CreateButton.
			TutorialEventButton tutorialEventButton = button.setting.GetComponent<TutorialEventButton>();
			if(tutorialEventButton != null)
				DestroyObject(tutorialEventButton);
		}
	}
}
