using UnityEngine;

// One entry of the left panel: its label, colour, detail text, action and the object it stands for.
public class MassiveGuiPanelItem : MonoBehaviour
{
	public GUITexture background;
	public GUIText text;
	public GUIText textShadow;
	public GUITexture icon;
	public GUITexture iconShadow;
	public float equipmentHeight = 46f;

	public string textOrig;
	public string textColor;
	public string defaultTextString;
	public string subtextString;
	public string detailText;
	public float descriptionLineSpacing;
	public string actionText = string.Empty;
	public string mobileActionText = string.Empty;
	public MassiveGuiPanelItemAction action;
	public MassiveGuiCategory categoryToActivate;
	public GameObject correspondingGameObject;

	public int page;
	public int stars;
	public int betterOrWorseValue;
	public int localAchievementIndex = -1;
	public Challenge challenge = new Challenge { type = ChallengeType.None };
	public Punishment punishment;
	public string newsUpdateId;
	public EquipmentAttributeType autoEquip_EquipmentAttributeType;
	public int antiAliasingAmount;
	public Resolution resolution;
	public string resolutionString;
	public bool useMobileScreenSize;
	public Vector2 mobileScreenSize;
	public Hero keyboardCoopHero;
	public int heroIndexForControllerAssignment;

	// The label is kept undecorated in textOrig; MassiveGuiPanelLeft adds the colour and markers.
	public void SetText(string newText, string hexColor)
	{
		textOrig = newText;
		textColor = hexColor;
		text.text = newText;
		textShadow.text = newText;
	}

	// Equipment entries are taller and show the item's rarity stars on a second line.
	public void ResizeForEquipment()
	{
		Rect rect = background.pixelInset;
		rect.height = equipmentHeight;
		background.pixelInset = rect;
		text.lineSpacing = 1.05f;
		textShadow.lineSpacing = 1.05f;
		if (stars > 0) {
			subtextString = new string('★', stars);
		}
	}

	public static string GetAspectRatioFromResolution(Resolution resolution)
	{
		float ratio = (float)resolution.width / resolution.height;
		foreach (string name in new string[] { "4:3", "16:9", "16:10", "5:4", "3:2" }) {
			string[] parts = name.Split(':');
			if (Mathf.Abs(ratio - float.Parse(parts[0]) / float.Parse(parts[1])) < 0.01f) {
				return name;
			}
		}
		int a = resolution.width, b = resolution.height;
		while (b != 0) {
			int t = a % b;
			a = b;
			b = t;
		}
		return resolution.width / a + ":" + resolution.height / a;
	}
}
