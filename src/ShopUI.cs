/*
 * Exposes setters that push a title, a description and an icon into its serialized UI references,
 * and hands out the upgrade button object so callers can wire it up or toggle it.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ShopUI : MonoBehaviour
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
