// Stand-in for Xamarin.Forms: controls (Label, Span, Button, Image, Entry, CheckBox ...).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Xamarin.Forms
{
    /// <summary>
    /// These controls keep all their state in bindable properties created through P.Make and draw
    /// nothing. Change callbacks are added only where the stub needs behaviour: parenting formatted
    /// text, applying span styles and raising TextChanged.
    /// </summary>
    static class P
    {
        public static BindableProperty Make<TOwner, TValue>(string name, object defaultValue = null, BindingMode mode = BindingMode.OneWay,
            BindableProperty.BindingPropertyChangedDelegate changed = null)
            => BindableProperty.Create(name, typeof(TValue), typeof(TOwner), defaultValue, mode, propertyChanged: changed);
    }

    [ContentProperty("Text")]
    public class Label : View
    {
        public static readonly BindableProperty TextProperty = P.Make<Label, string>(nameof(Text));
        public static readonly BindableProperty FormattedTextProperty = P.Make<Label, FormattedString>(nameof(FormattedText), changed: (b, o, n) =>
        {
            ((Label)b).RemoveChild(o as Element);
            ((Label)b).AddChild(n as Element);
        });
        public static readonly BindableProperty TextColorProperty = P.Make<Label, Color>(nameof(TextColor), Color.Default);
        public static readonly BindableProperty FontSizeProperty = P.Make<Label, double>(nameof(FontSize), 14d);
        public static readonly BindableProperty FontFamilyProperty = P.Make<Label, string>(nameof(FontFamily));
        public static readonly BindableProperty FontAttributesProperty = P.Make<Label, FontAttributes>(nameof(FontAttributes));
        public static readonly BindableProperty HorizontalTextAlignmentProperty = P.Make<Label, TextAlignment>(nameof(HorizontalTextAlignment));
        public static readonly BindableProperty VerticalTextAlignmentProperty = P.Make<Label, TextAlignment>(nameof(VerticalTextAlignment));
        public static readonly BindableProperty LineBreakModeProperty = P.Make<Label, LineBreakMode>(nameof(LineBreakMode), LineBreakMode.WordWrap);
        public static readonly BindableProperty MaxLinesProperty = P.Make<Label, int>(nameof(MaxLines), -1);
        public static readonly BindableProperty TextTransformProperty = P.Make<Label, TextTransform>(nameof(TextTransform), TextTransform.Default);
        public static readonly BindableProperty TextDecorationsProperty = P.Make<Label, TextDecorations>(nameof(TextDecorations));
        public static readonly BindableProperty PaddingProperty = P.Make<Label, Thickness>(nameof(Padding));

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public FormattedString FormattedText { get => (FormattedString)GetValue(FormattedTextProperty); set => SetValue(FormattedTextProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }
        public FontAttributes FontAttributes { get => (FontAttributes)GetValue(FontAttributesProperty); set => SetValue(FontAttributesProperty, value); }
        public TextAlignment HorizontalTextAlignment { get => (TextAlignment)GetValue(HorizontalTextAlignmentProperty); set => SetValue(HorizontalTextAlignmentProperty, value); }
        public TextAlignment VerticalTextAlignment { get => (TextAlignment)GetValue(VerticalTextAlignmentProperty); set => SetValue(VerticalTextAlignmentProperty, value); }
        public LineBreakMode LineBreakMode { get => (LineBreakMode)GetValue(LineBreakModeProperty); set => SetValue(LineBreakModeProperty, value); }
        public int MaxLines { get => (int)GetValue(MaxLinesProperty); set => SetValue(MaxLinesProperty, value); }
        public TextTransform TextTransform { get => (TextTransform)GetValue(TextTransformProperty); set => SetValue(TextTransformProperty, value); }
        public TextDecorations TextDecorations { get => (TextDecorations)GetValue(TextDecorationsProperty); set => SetValue(TextDecorationsProperty, value); }
        public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }

        internal override IEnumerable<Element> ContextChildren => FormattedText != null ? base.ContextChildren.Append(FormattedText) : base.ContextChildren;
    }

    [ContentProperty("Spans")]
    public class FormattedString : Element
    {
        public FormattedString()
        {
            var spans = new ObservableCollection<Span>();
            spans.CollectionChanged += (s, e) =>
            {
                if (e.OldItems != null) foreach (Span span in e.OldItems) RemoveChild(span);
                if (e.NewItems != null) foreach (Span span in e.NewItems) AddChild(span);
            };
            Spans = spans;
        }

        public IList<Span> Spans { get; }
        public override IReadOnlyList<Element> LogicalChildren => Spans.ToList();
    }

    [ContentProperty("Text")]
    public class Span : Element
    {
        public static readonly BindableProperty TextProperty = P.Make<Span, string>(nameof(Text), "");
        public static readonly BindableProperty TextColorProperty = P.Make<Span, Color>(nameof(TextColor), Color.Default);
        public static readonly BindableProperty FontSizeProperty = P.Make<Span, double>(nameof(FontSize), 14d);
        public static readonly BindableProperty FontFamilyProperty = P.Make<Span, string>(nameof(FontFamily));
        /// <summary>
        /// On a Style change, only setters whose property is not set on the span are applied.
        /// Values from a replaced style stay in place. Xamarin.Forms instead removes the old
        /// style's values before applying the new one.
        /// </summary>
        public static readonly BindableProperty StyleProperty = P.Make<Span, Style>(nameof(Style), changed: (b, o, n) =>
        {
            foreach (var setter in ((Style)n)?.Setters ?? Array.Empty<Setter>())
                if (!b.IsSet(setter.Property)) setter.Apply(b);
        });

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }
        public Style Style { get => (Style)GetValue(StyleProperty); set => SetValue(StyleProperty, value); }
    }

    public class Button : View
    {
        public static readonly BindableProperty TextProperty = P.Make<Button, string>(nameof(Text));
        public static readonly BindableProperty TextColorProperty = P.Make<Button, Color>(nameof(TextColor), Color.Default);
        public static readonly BindableProperty FontSizeProperty = P.Make<Button, double>(nameof(FontSize), 14d);
        public static readonly BindableProperty FontAttributesProperty = P.Make<Button, FontAttributes>(nameof(FontAttributes));
        public static readonly BindableProperty TextTransformProperty = P.Make<Button, TextTransform>(nameof(TextTransform), TextTransform.Default);
        public static readonly BindableProperty BorderColorProperty = P.Make<Button, Color>(nameof(BorderColor), Color.Default);
        public static readonly BindableProperty BorderWidthProperty = P.Make<Button, double>(nameof(BorderWidth), -1d);
        public static readonly BindableProperty CornerRadiusProperty = P.Make<Button, int>(nameof(CornerRadius), -1);
        public static readonly BindableProperty PaddingProperty = P.Make<Button, Thickness>(nameof(Padding));
        public static readonly BindableProperty CommandProperty = P.Make<Button, ICommand>(nameof(Command));
        public static readonly BindableProperty CommandParameterProperty = P.Make<Button, object>(nameof(CommandParameter));

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        public FontAttributes FontAttributes { get => (FontAttributes)GetValue(FontAttributesProperty); set => SetValue(FontAttributesProperty, value); }
        public TextTransform TextTransform { get => (TextTransform)GetValue(TextTransformProperty); set => SetValue(TextTransformProperty, value); }
        public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }
        public double BorderWidth { get => (double)GetValue(BorderWidthProperty); set => SetValue(BorderWidthProperty, value); }
        public int CornerRadius { get => (int)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
        public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }
        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }

        public event EventHandler Clicked;

        /// <summary>
        /// The command runs only if CanExecute is true at click time, and IsEnabled is never tied
        /// to the command. In Xamarin.Forms, a command that cannot execute disables the button.
        /// </summary>
        public void SendClicked()
        {
            if (!IsEnabled) return;
            Clicked?.Invoke(this, EventArgs.Empty);
            if (Command != null && Command.CanExecute(CommandParameter)) Command.Execute(CommandParameter);
        }
    }

    public class ImageButton : View
    {
        public static readonly BindableProperty SourceProperty = P.Make<ImageButton, ImageSource>(nameof(Source));
        public static readonly BindableProperty CommandProperty = P.Make<ImageButton, ICommand>(nameof(Command));
        public static readonly BindableProperty CommandParameterProperty = P.Make<ImageButton, object>(nameof(CommandParameter));

        public ImageSource Source { get => (ImageSource)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }
        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }

        public event EventHandler Clicked;

        /// <summary>
        /// As with Button, CanExecute is checked only at click time here, while Xamarin.Forms
        /// disables the ImageButton when its command cannot execute.
        /// </summary>
        public void SendClicked()
        {
            if (!IsEnabled) return;
            Clicked?.Invoke(this, EventArgs.Empty);
            if (Command != null && Command.CanExecute(CommandParameter)) Command.Execute(CommandParameter);
        }
    }

    public class Image : View
    {
        public static readonly BindableProperty SourceProperty = P.Make<Image, ImageSource>(nameof(Source));
        public static readonly BindableProperty AspectProperty = P.Make<Image, Aspect>(nameof(Aspect));
        public ImageSource Source { get => (ImageSource)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }
        public Aspect Aspect { get => (Aspect)GetValue(AspectProperty); set => SetValue(AspectProperty, value); }
    }

    public abstract class ImageSource : Element
    {
        public static ImageSource FromFile(string file) => new FileImageSource { File = file };
        public static ImageSource FromUri(Uri uri) => new UriImageSource { Uri = uri };
        public static ImageSource FromStream(Func<Stream> stream) => new StreamImageSource { Stream = t => Task.FromResult(stream()) };

        public static implicit operator ImageSource(string source) =>
            Uri.TryCreate(source, UriKind.Absolute, out var uri) && uri.Scheme != "file" ? FromUri(uri) : FromFile(source);

    }

    public sealed class FileImageSource : ImageSource
    {
        public string File { get; set; }
    }

    public sealed class UriImageSource : ImageSource
    {
        public Uri Uri { get; set; }
    }

    public sealed class StreamImageSource : ImageSource
    {
        public Func<CancellationToken, Task<Stream>> Stream { get; set; }
    }

    /// <summary>
    /// These args are empty in this stub, unlike Xamarin.Forms, whose TextChangedEventArgs carry
    /// OldTextValue and NewTextValue.
    /// </summary>
    public class TextChangedEventArgs : EventArgs { }

    public class InputView : View
    {
        public static readonly BindableProperty TextProperty = P.Make<InputView, string>(nameof(Text), null, BindingMode.TwoWay,
            (b, o, n) => ((InputView)b).TextChanged?.Invoke(b, new TextChangedEventArgs()));
        public static readonly BindableProperty PlaceholderProperty = P.Make<InputView, string>(nameof(Placeholder));
        public static readonly BindableProperty PlaceholderColorProperty = P.Make<InputView, Color>(nameof(PlaceholderColor), Color.Default);
        public static readonly BindableProperty TextColorProperty = P.Make<InputView, Color>(nameof(TextColor), Color.Default);
        public static readonly BindableProperty FontSizeProperty = P.Make<InputView, double>(nameof(FontSize), 14d);
        public static readonly BindableProperty FontFamilyProperty = P.Make<InputView, string>(nameof(FontFamily));

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public string Placeholder { get => (string)GetValue(PlaceholderProperty); set => SetValue(PlaceholderProperty, value); }
        public Color PlaceholderColor { get => (Color)GetValue(PlaceholderColorProperty); set => SetValue(PlaceholderColorProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }

        public event EventHandler<TextChangedEventArgs> TextChanged;
        public event EventHandler Completed;

        public void SendCompleted() => Completed?.Invoke(this, EventArgs.Empty);
    }

    public class Entry : InputView
    {
        public static readonly BindableProperty ClearButtonVisibilityProperty = P.Make<Entry, ClearButtonVisibility>(nameof(ClearButtonVisibility));

        public ClearButtonVisibility ClearButtonVisibility { get => (ClearButtonVisibility)GetValue(ClearButtonVisibilityProperty); set => SetValue(ClearButtonVisibilityProperty, value); }
    }

    public class CheckBox : View
    {
        /// <summary>
        /// Changing IsChecked raises no event in this stub, unlike Xamarin.Forms, whose CheckBox
        /// raises CheckedChanged.
        /// </summary>
        public static readonly BindableProperty IsCheckedProperty = P.Make<CheckBox, bool>(nameof(IsChecked), false, BindingMode.TwoWay);
        public bool IsChecked { get => (bool)GetValue(IsCheckedProperty); set => SetValue(IsCheckedProperty, value); }
    }

    public class ActivityIndicator : View
    {
        public static readonly BindableProperty IsRunningProperty = P.Make<ActivityIndicator, bool>(nameof(IsRunning));
        public static readonly BindableProperty ColorProperty = P.Make<ActivityIndicator, Color>(nameof(Color), Color.Default);
        public bool IsRunning { get => (bool)GetValue(IsRunningProperty); set => SetValue(IsRunningProperty, value); }
        public Color Color { get => (Color)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }
    }

    public class BoxView : View
    {
        public static readonly BindableProperty ColorProperty = P.Make<BoxView, Color>(nameof(Color), Color.Default);
        public static readonly BindableProperty CornerRadiusProperty = P.Make<BoxView, CornerRadius>(nameof(CornerRadius));
        public Color Color { get => (Color)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }
        public CornerRadius CornerRadius { get => (CornerRadius)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
    }
}
