/*
 * Gives callers setters for the title text, the description text and the icon sprite of an upgrade
 * entry, plus read access to its upgrade button object for wiring or toggling.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UpgradeUI : MonoBehaviour
{
	[SerializeField]
	private TextMeshProUGUI title;
	[SerializeField]
	private TextMeshProUGUI desc;
	[SerializeField]
	private Image icon;
	[SerializeField]
	private GameObject upgradeBtn;

	public void SetTitle (string val)
	{
		title.text = val;
	}

	public void SetDescription (string val)
	{
		desc.text = val;
	}

	public void SetIcon (Sprite val)
	{
		icon.sprite = val;
	}

	public GameObject UpgradeBtn {
		get {
			return upgradeBtn;
		}
	}
}
