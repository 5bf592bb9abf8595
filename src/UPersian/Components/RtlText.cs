/*
 * A UI Text component whose text getter returns the raw string laid out as Unity would wrap it,
 * with each wrap turned into a hard line break and the result shaped by RtlFix. The setter and
 * BaseText pass the raw string through unchanged.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UPersian.Utils;

namespace UPersian.Components
{
    [AddComponentMenu("UI/RtlText")]
    public class RtlText : Text
    {
        public string BaseText
        {
            get { return base.text; }
        }

        public override string text
        {
            get
            {
                var source = base.text;
                cachedTextGenerator.Populate(source, GetGenerationSettings(rectTransform.rect.size));
        
                var lines = cachedTextGenerator.lines as List<UILineInfo>;
                if (lines == null) return null;
                
                var resText = "";
                for (var i = 0; i < lines.Count; i++) {
                    if (i < lines.Count - 1) {
                        var start = lines[i].startCharIdx;
                        var length = lines[i + 1].startCharIdx - lines[i].startCharIdx;
                        resText += source.Substring(start, length);
                        // A break is added only where wrapping split a line, so lines that already
                        // end in a newline or carriage return do not get a second one.
                        if (resText.Length > 0 && resText[resText.Length - 1] != '\n' && resText[resText.Length - 1] != '\r') {
                            resText += LineEnding;
                        }
                    }
                    else {
                        resText += source.Substring(lines[i].startCharIdx);
                    }
                    
                }
                
                return resText.RtlFix();
            }
            set { base.text = value; }
        }
        protected char LineEnding = '\n';
    }
}
