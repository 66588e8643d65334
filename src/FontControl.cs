/*
 * Keeps UI Text in step with dynamic font atlas rebuilds. Awake preloads the characters of
 * FontInit into MainFont and subscribes to Font.textureRebuilt, whose handler only records the
 * font; the next LateUpdate tells every Text found using that font to refresh.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class FontControl : MonoBehaviour
{
    public Font MainFont;

    public TextAsset FontInit;

    private bool _dirty_flag;

    private Font _dirty_font;

    private void Awake()
    {
        if(null != this.FontInit && null != this.MainFont)
        {
            this.MainFont.RequestCharactersInTexture(this.FontInit.text);
        }

        // Only the last font rebuilt before LateUpdate is kept, so a second rebuild in the same
        // frame replaces the first.
        Font.textureRebuilt += (Font font) =>
        {
            this._dirty_flag = true;

            this._dirty_font = font;
        };
    }

    private void LateUpdate()
    {
        if(this._dirty_flag)
        {
            this._dirty_flag = false;

            Text[] textArray = FindObjectsOfType<Text>();

            for(int loop = 0; loop < textArray.Length; loop++)
            {
                if(textArray[loop].font == this._dirty_font)
                {
                    textArray[loop].FontTextureChanged();
                }
            }

            _dirty_font = null;
        }
    }
}
