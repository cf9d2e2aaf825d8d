/*
 * Extension methods for UI Text and Image. SetText and SetSpriteText look up localised strings and
 * sprites through LanguageManager. Show and Hide fade alpha to 1 or 0 over one second with DOTween
 * and return the tweener, while Visiable and InVisiable set alpha at once. Every helper first
 * calls DOComplete, so a running tween jumps to its end before the new value is applied. The
 * overloads that take a bool also set raycastTarget.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public static class Extension
    {
        /// <summary>
        /// The enum is cast to int and then to string, so a member with value 12 is looked up under
        /// the key "12".
        /// </summary>
        public static void SetText(this Text Text, TextID TextId)
        {
            Text.text = LanguageManager.Instance.GetText(((int)TextId).ToString());
        }
        public static void SetText(this Text Text, string TextId)
        {
            Text.text = LanguageManager.Instance.GetText(TextId);
        }

        public static void SetSpriteText(this Image Image, SpriteTextId SpriteId)
        {
            Image.sprite = LanguageManager.Instance.GetSpriteText(((int)SpriteId).ToString());
        }


        public static Tweener Show(this Image Image)
        {
            // Completing first means a Hide still in progress finishes before this fade starts, so
            // the fade begins from alpha 0 rather than from a midway value.
            Image.DOComplete();
            return Image.DOFade(1, 1);
        }

        public static Tweener Hide(this Image Image)
        {
            Image.DOComplete();
            return Image.DOFade(0, 1);
        }


        public static Tweener Show(this Image Image,bool RaycastTarget)
        {
            Image.DOComplete();
            // raycastTarget changes immediately, before the fade runs, so input is blocked or
            // allowed for the whole second of the fade.
            Image.raycastTarget = RaycastTarget;
            return Image.DOFade(1, 1);
        }

        public static Tweener Hide(this Image Image, bool RaycastTarget)
        {
            Image.DOComplete();
            Image.raycastTarget = RaycastTarget;
            return Image.DOFade(0, 1);
        }

        public static void InVisiable(this Image Image)
        {
            Image.DOComplete();
            // Only alpha changes; the RGB of the existing colour is kept.
            Color color = Image.color;
            color.a = 0;
            Image.color = color;

        }
        public static void InVisiable(this Image Image, bool RaycastTarget)
        {
            Image.DOComplete();
            Color color = Image.color;
            color.a = 0;
            Image.color = color;
            Image.raycastTarget = RaycastTarget;
        }


        public static void Visiable(this Image Image)
        {
            Image.DOComplete();
            Color color = Image.color;
            color.a = 1;
            Image.color = color;
        }


        public static void Visiable(this Image Image, bool RaycastTarget)
        {
            Image.DOComplete();
            Color color = Image.color;
            color.a = 1;
            Image.color = color;
            Image.raycastTarget = RaycastTarget;
        }





        public static Tweener Show(this Text Text)
        {
            Text.DOComplete();
            return Text.DOFade(1, 1);
        }

        public static Tweener Hide(this Text Text)
        {
            Text.DOComplete();
            return Text.DOFade(0, 1);
        }


        public static Tweener Show(this Text Text, bool RaycastTarget)
        {
            Text.DOComplete();
            Text.raycastTarget = RaycastTarget;
            return Text.DOFade(1, 1);
        }

        public static Tweener Hide(this Text Text, bool RaycastTarget)
        {
            Text.DOComplete();
            Text.raycastTarget = RaycastTarget;
            return Text.DOFade(0, 1);
        }

        public static void InVisiable(this Text Text)
        {
            Text.DOComplete();
            Color color = Text.color;
            color.a = 0;
            Text.color = color;

        }
        

        public static void Visiable(this Text Text)
        {
            Text.DOComplete();
            Color color = Text.color;
            color.a = 1;
            Text.color = color;

        }

        public static Tweener PasswordRight(this Text Text)
        {
            Text.DOComplete();
            // Replaces the text with a check mark over half a second, with rich text on and
            // scrambled characters shown during the tween.
            return Text.DOText("✓", 0.5f,true,ScrambleMode.All);
        }
    }
