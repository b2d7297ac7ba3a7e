using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class VersionDisplay : MonoBehaviour
{
	public string prefix = "V:";

    // Start is called before the first frame update
    void Start()
    {
		// Works with either a TextMeshPro label or a legacy UI Text on the same object.
		if (TryGetComponent(out TMP_Text tmp))
		{
			tmp.text = prefix + Application.version;
		}else if(TryGetComponent(out UnityEngine.UI.Text text))
		{
			text.text = prefix + Application.version;
		}
    }
}
