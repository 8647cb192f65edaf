// Stand-in of the game API (namespaces Mafi.Unity.UiToolkit.*): UI components that keep their
// children, texts and click handlers. Nothing is drawn: a window is written out as plain text with
// its buttons numbered, and button N can be clicked. Style calls only return the component.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Mafi.Localization;
using Mafi.Unity.UiToolkit.Component;

namespace Mafi.Unity.UiToolkit
{
    public readonly struct Px(int value, string unit);

    public static class PxExtensions
    {
        public static Px px(this int value) => new(value, "px");
        public static Px pt(this int value) => new(value, "pt");
    }
}

namespace Mafi.Unity.UiToolkit.Component
{
    public enum Scroll { Vertical }

    public sealed class Cls
    {
        public static readonly Cls groupHeader = new();
    }

    public class UiComponent
    {
        internal readonly List<UiComponent> Children = new();

        /// <summary>What this component shows as text, or null.</summary>
        internal virtual string? Text => null;

        public void Add(UiComponent child) => Children.Add(child);

        internal IEnumerable<UiComponent> All() => Children.SelectMany(c => c.All()).Prepend(this);

        /// <summary>Its own text on a line, then its children, one level deeper under a text.</summary>
        internal virtual void Write(StringBuilder sb, List<UiComponent> buttons, string indent)
        {
            if (Text != null) sb.AppendLine(indent + Show(buttons));
            foreach (var child in Children) child.Write(sb, buttons, Text != null ? indent + "  " : indent);
        }

        /// <summary>Its text; a button is numbered, in the order in which the window is written.</summary>
        internal virtual string? Show(List<UiComponent> buttons) => Text;
    }

    public static class UiComponentExtensions
    {
        public static T Add<T>(this T c, Action<T> style) where T : UiComponent { style(c); return c; }
        public static T AlignItemsStretch<T>(this T c) where T : UiComponent => c;
        public static T AlignItemsStart<T>(this T c) where T : UiComponent => c;
        public static T AlignItemsCenter<T>(this T c) where T : UiComponent => c;
        public static T AlignSelfStretch<T>(this T c) where T : UiComponent => c;
        public static T JustifyItemsCenter<T>(this T c) where T : UiComponent => c;
        public static T Fill<T>(this T c) where T : UiComponent => c;
        public static T FillRow<T>(this T c) where T : UiComponent => c;
        public static T Class<T>(this T c, Cls cls) where T : UiComponent => c;
        public static T Padding<T>(this T c, Px px) where T : UiComponent => c;
        public static T PaddingBottom<T>(this T c, Px px) where T : UiComponent => c;
        public static T PaddingLeftRight<T>(this T c, Px px) where T : UiComponent => c;
        public static T MarginRight<T>(this T c, Px px) where T : UiComponent => c;
        public static T MarginTop<T>(this T c, Px px) where T : UiComponent => c;
        public static T Width<T>(this T c, Px px) where T : UiComponent => c;
        public static T Height<T>(this T c, Px px) where T : UiComponent => c;
        public static T NoTint<T>(this T c) where T : UiComponent => c;
        public static T Large<T>(this T c) where T : UiComponent => c;
        public static T FontBold<T>(this T c) where T : UiComponent => c;
        public static T TextLeftMiddle<T>(this T c) where T : UiComponent => c;
        public static T TextCenterMiddle<T>(this T c) where T : UiComponent => c;
    }
}

namespace Mafi.Unity.UiToolkit.Library
{
    public class Column : UiComponent;

    /// <summary>A row is written on one line: every text inside it, in order.</summary>
    public class Row(Px? gap = null) : UiComponent
    {
        internal override void Write(StringBuilder sb, List<UiComponent> buttons, string indent) =>
            sb.AppendLine(indent + string.Join("  ", All().Select(c => c.Show(buttons)).Where(t => t != null)));
    }

    public class Grid(int columns, Px rowGap, Px columnGap) : UiComponent
    {
        public UiComponent Component => this;
    }

    public class Label(LocStrFormatted value) : UiComponent
    {
        private LocStrFormatted m_value = value;
        internal override string? Text => m_value.Value;
        public void SetValue(LocStrFormatted value) => m_value = value;
    }

    public class Icon(string path) : UiComponent
    {
        internal override string? Text => "<" + path + ">";
    }

    public class Button(Cls style, string iconPath) : UiComponent
    {
        public static readonly Cls IconOnly = new();
        private Action<Button>? m_onClick;

        internal override string? Text => Path.GetFileNameWithoutExtension(iconPath);

        internal override string? Show(List<UiComponent> buttons)
        {
            buttons.Add(this);
            return $"[{buttons.Count} {Text}]";
        }

        public Button OnClick(Action<Button> onClick) { m_onClick = onClick; return this; }
        public void Click() => m_onClick?.Invoke(this);
    }

    public class ButtonIcon(Cls style, string iconPath) : Button(style, iconPath);

    public class TabContainer : UiComponent
    {
        public void Add(LocStrFormatted title, UiComponent content, Scroll scroll) =>
            Add(new Tab(title.Value, content));

        private sealed class Tab : UiComponent
        {
            private readonly string m_title;

            public Tab(string title, UiComponent content)
            {
                m_title = title;
                Add(content);
            }

            internal override string? Text => "== " + m_title + " ==";
        }
    }

    public class Window(LocStrFormatted title, bool modal) : UiComponent
    {
        internal override string? Text => "# " + title.Value;

        protected void WindowSize(Px width, Px height) { }
        protected void MakeMovable() { }
        protected void EnablePinning() { }
        protected void AddBodySingle(UiComponent? header, UiComponent body) => Add(body);

        /// <summary>The window as text, its buttons numbered from 1.</summary>
        public string Render()
        {
            var sb = new StringBuilder();
            Write(sb, new List<UiComponent>(), "");
            return sb.ToString();
        }

        public void Click(int number) => All().OfType<Button>().ElementAt(number - 1).Click();
    }
}
