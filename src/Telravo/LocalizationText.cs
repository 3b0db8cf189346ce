/*
 * Replaces a UI Text's content with the translation of the tag first typed into it, and again
 * whenever the language changes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Telravo
{
    [RequireComponent(typeof(Text))]
    public class LocalizationText : MonoBehaviour
    {
        string Key  ;// Тэг в виде: имя_файла@транспорт_перезарядка_низкопольные_колеса
        Text text;
        
         

        // Use this for initialization
        public void Awake()
        {
            text = GetComponent<Text>();
            // Captured once in Awake, before Repaint overwrites the text; reading it later would
            // give the translation, not the tag.
            Key = text.text;

        }
        public void Start()
        {
            LocalizationManager.OnLocationChange += OnLocationChange;
            Repaint();
        }
        public void OnDestroy()
        {
            LocalizationManager.OnLocationChange -= OnLocationChange;

        }
        private void OnLocationChange()
        {
            Repaint();
        }

        private void Repaint()
        {
            text.text = Singleton<LocalizationManager>.Instance.GetTextByTag(Key);
            if (text.text == "Missing")
            {
                text.text = Key;
            }
        }
    }
}
