/*
 * Shows the bad ending: Start calls end_panel_info.reset_record and types the ending text at 0.1
 * seconds per character. Only when typing ends is the button wired to unload unused assets and
 * load the main menu.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class panel_end_info_bad : MonoBehaviour
	{
		private string text = "你在父母和自己的双重压力下，搞得身心俱疲。心理阴影面积一再增加，直到最后再也承受不了，最终崩溃了！\n\n最终大家看到的是一个奇怪的人，不再和任何人联络，没有人认识。你有很多想做的事情，但最终都做不了了，只能把期望留给你的下一代了！";

		public panel_end_info_bad()
		{
		}

		public void generation_start()
		{
			print("save is over");
			Resources.UnloadUnusedAssets();
			SceneManager.LoadScene("main_menu");
		}

		private void Start()
		{
			end_panel_info.reset_record();
			base.gameObject.transform.Find("info").Find("Text").GetComponent<Text>().DOText(this.text, (float) this.text.Length * 0.1f, true, ScrambleMode.None, null).OnComplete(delegate {
                base.gameObject.transform.Find("Button").GetComponent<Button>().onClick.AddListener(delegate {
                    generation_start();
                });
            });
		}
    }
