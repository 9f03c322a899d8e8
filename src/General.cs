/*
 * Persists across scene loads and picks one font set by system language. Indices 0 to 8 cover the
 * listed languages and 9 covers all others, so each font array needs at least 10 entries.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

using TMPro;

public class General : MonoBehaviour
{
	[HideInInspector] public string[] texts = new string[50];

	public TMP_FontAsset[] fontAssets;
	public TMP_FontAsset[] fontAssets3D;
	public TMP_FontAsset[] fontAssetsTitle;
	public TMP_FontAsset fontAsset;
	public TMP_FontAsset fontAsset3D;
	public TMP_FontAsset fontAssetTitle;
	[HideInInspector] public int language;


    void Start()
    {
		DontDestroyOnLoad(gameObject);

		switch(Application.systemLanguage)
		{
			case SystemLanguage.ChineseSimplified:
			{
				SetFontASset(0);
				break;
			}
			case SystemLanguage.ChineseTraditional:
			{
				SetFontASset(1);
				break;
			}
			case SystemLanguage.French:
			{
				SetFontASset(2);
				break;
			}
			case SystemLanguage.German:
			{
				SetFontASset(3);
				break;
			}
			case SystemLanguage.Italian:
			{
				SetFontASset(4);
				break;
			}
			case SystemLanguage.Japanese:
			{
				SetFontASset(5);
				break;
			}
			case SystemLanguage.Portuguese:
			{
				SetFontASset(6);
				break;
			}
			case SystemLanguage.Russian:
			{
				SetFontASset(7);
				break;
			}
			case SystemLanguage.Spanish:
			{
				SetFontASset(8);
				break;
			}
			default:
			{
				SetFontASset(9);
				break;
			}
		}
    }

	private void SetFontASset(int _index)
	{
		// The chosen asset is read out before its array is nulled. Reversing the order would leave
		// the chosen asset null.
		fontAsset = fontAssets[_index];
		for(int i = 0; i < fontAssets.Length; i++)
			fontAssets[i] = null;
		fontAsset3D = fontAssets3D[_index];
		for(int i = 0; i < fontAssets3D.Length; i++)
			fontAssets3D[i] = null;
		fontAssetTitle = fontAssetsTitle[_index];
		for(int i = 0; i < fontAssetsTitle.Length; i++)
			fontAssetsTitle[i] = null;

		// The chosen index is stored in language.
		language = _index;
	}
}
