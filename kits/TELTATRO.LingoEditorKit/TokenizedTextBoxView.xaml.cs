/*
 * Wraps the inner text box named TextBox in a WPF user control and exposes its settings as
 * dependency properties. Most change callbacks copy the new value into the inner box: the three
 * tag templates, the tokenized string and the original tagged string. A language change resets the
 * control's Language and restarts spell checking. New ignored words are merged into the box's own
 * dictionary before spell checking restarts. The constructor passes the responder to the box and
 * attaches a highlight adorner. The routed command handlers redirect undo, redo and other commands
 * to the application's CommandRouter.
 */
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Markup;

using System.Linq;
using System.Windows.Threading;

using TELTATRO.AppKit;
using System;
using TELTATRO.SpellCheckKit;
using TELTATRO.TextUtilitiesKit;
using TELTATRO.CoreKit;

namespace TELTATRO.LingoEditorKit
{
	public partial class TokenizedTextBoxView : UserControl
	{
		/// <summary>
		/// Each template callback copies the new value into the inner box, so the box only receives
		/// templates set through these properties.
		/// </summary>
		public static readonly DependencyProperty AtomicTemplateProperty =
			DependencyProperty.RegisterAttached("AtomicTemplate",
				typeof(DataTemplate), typeof(TokenizedTextBoxView),
				new UIPropertyMetadata(OnAtomicTemplatePropertyChanged));

		public static readonly DependencyProperty OpenTemplateProperty =
			DependencyProperty.RegisterAttached("OpenTemplate",
				typeof(DataTemplate), typeof(TokenizedTextBoxView),
				new UIPropertyMetadata(OnOpenTemplatePropertyChanged));

		public static readonly DependencyProperty CloseTemplateProperty =
			DependencyProperty.RegisterAttached("CloseTemplate",
				typeof(DataTemplate), typeof(TokenizedTextBoxView),
				new UIPropertyMetadata(OnCloseTemplatePropertyChanged));

		/// <summary>
		/// IsSource and SpellCheckEnabled default to false and are inherited down the element tree.
		/// They have no change callback, so setting them does not touch the inner box directly.
		/// </summary>
		public static readonly DependencyProperty IsSourceProperty = DependencyProperty.RegisterAttached("IsSource", typeof(bool), typeof(TokenizedTextBoxView),
			new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.Inherits));

		public static readonly DependencyProperty SpellCheckEnabledProperty = DependencyProperty.RegisterAttached("SpellCheckEnabled", typeof(bool), typeof(TokenizedTextBoxView),
			new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.Inherits));

		public static readonly DependencyProperty TokenizedStringProperty =
			DependencyProperty.RegisterAttached("TokenizedString",
				typeof(ITokenizedString), typeof(TokenizedTextBoxView),
				new UIPropertyMetadata(OnTokenizedStringChanged));

		public static readonly DependencyProperty LangProperty =
			DependencyProperty.RegisterAttached("Lang",
				typeof(string), typeof(TokenizedTextBoxView),
				new UIPropertyMetadata(OnLangChanged));


		/// <summary>
		/// The CLR Responder property further down is a plain auto-property, not a wrapper for this
		/// dependency property. The same holds for OriginalTaggedString and Lang: setting those CLR
		/// properties does not trigger the callbacks registered here.
		/// </summary>
		public static readonly DependencyProperty ResponderProperty = DependencyProperty.RegisterAttached("Responder", typeof(TELTATRO.AppKit.IResponder), typeof(TokenizedTextBoxView),
														new FrameworkPropertyMetadata(null,
															FrameworkPropertyMetadataOptions.Inherits));

		public static readonly DependencyProperty IgnoredWordsProperty = DependencyProperty.RegisterAttached("IgnoredWords", typeof(IgnoredWordsDictionary), typeof(TokenizedTextBoxView),
			new UIPropertyMetadata(OnIgnoredWordsChanged));

		public static readonly DependencyProperty OriginalTaggedStringProperty = DependencyProperty.RegisterAttached("OriginalTaggedString", typeof(ITokenizedString), typeof(TokenizedTextBoxView),
			new UIPropertyMetadata(OnOriginalTaggedStringChanged));

		public static readonly DependencyProperty IsInTMEditModeProperty = DependencyProperty.RegisterAttached("IsInTMEditMode", typeof(bool), typeof(TokenizedTextBoxView),
											new FrameworkPropertyMetadata(false));


		public IgnoredWordsDictionary IgnoredWords
		{
			get { return GetValue(IgnoredWordsProperty) as IgnoredWordsDictionary; }
			set { SetValue(IgnoredWordsProperty, value); }
		}

		/// <summary>
		/// The getter casts to the concrete TokenizedString type with as, so a value of any other
		/// ITokenizedString implementation reads back as null.
		/// </summary>
		public ITokenizedString TokenizedString
		{
			get { return GetValue(TokenizedStringProperty) as TELTATRO.TextUtilitiesKit.TokenizedString; }
			set { SetValue(TokenizedStringProperty, value); }
		}

		public ITokenizedString OriginalTaggedString { get; set; }

		protected static void OnOriginalTaggedStringChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			TokenizedTextBoxView uc = obj as TokenizedTextBoxView;
			ITokenizedString tokenizedString = (ITokenizedString)e.NewValue;
			uc.TextBox.OriginalTaggedString = tokenizedString;
		}

		protected static void OnAtomicTemplatePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			TokenizedTextBoxView uc = obj as TokenizedTextBoxView;
			DataTemplate dataTemplate = (DataTemplate)e.NewValue;
			uc.TextBox.AtomicTemplate = dataTemplate;
		}


		protected static void OnOpenTemplatePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			TokenizedTextBoxView uc = obj as TokenizedTextBoxView;
			DataTemplate dataTemplate = (DataTemplate)e.NewValue;
			uc.TextBox.OpenTemplate = dataTemplate;
		}


		protected static void OnCloseTemplatePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			TokenizedTextBoxView uc = obj as TokenizedTextBoxView;
			DataTemplate dataTemplate = (DataTemplate)e.NewValue;
			uc.TextBox.CloseTemplate = dataTemplate;
		}

		protected static void OnTokenizedStringChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			TokenizedTextBoxView uc = obj as TokenizedTextBoxView;
			ITokenizedString tokenizedString = (ITokenizedString)e.NewValue;
			uc.TextBox.TokenizedString = tokenizedString;
		}

		/// <summary>
		/// A null or empty key clears Language; a key such as "de-DE" is resolved through
		/// XmlLanguage.GetLanguage. Spell checking restarts after every change, including when the
		/// language is cleared.
		/// </summary>
		protected static void OnLangChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			TokenizedTextBoxView uc = obj as TokenizedTextBoxView;
			string langKey = (string)e.NewValue;
			if (System.String.IsNullOrEmpty(langKey))
			{
				uc.Language = null;
			}
			else
			{
				uc.Language = XmlLanguage.GetLanguage(langKey);
			}
			uc.TextBox.BeginSpellCheck();
		}

		/// <summary>
		/// Existing spell errors are cleared, and the box's dictionary is created if missing. Each
		/// new key not already present is then added with the word as both key and value. Words are
		/// never removed, so a box holding {a} that receives {a, b} ends with {a, b}. A null value
		/// adds nothing but still restarts spell checking.
		/// </summary>
		protected static void OnIgnoredWordsChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			TokenizedTextBoxView uc = obj as TokenizedTextBoxView;
			if (uc.TextBox.SpellErrors != null)
			{
				uc.TextBox.SpellErrors.Clear();
			}
			IgnoredWordsDictionary ignordWordsDictionary = (IgnoredWordsDictionary)e.NewValue;
			if (uc.TextBox.IgnoredWords == null)
			{
				uc.TextBox.IgnoredWords = new IgnoredWordsDictionary();
			}

			for (int i=0; ignordWordsDictionary != null && i < ignordWordsDictionary.Count; i++)
			{
				if (!uc.TextBox.IgnoredWords.ContainsKey(ignordWordsDictionary.Keys.ElementAt(i)))
				{
					uc.TextBox.IgnoredWords.Add(ignordWordsDictionary.Keys.ElementAt(i), ignordWordsDictionary.Keys.ElementAt(i));
				}
			}
			uc.TextBox.BeginSpellCheck();
		}

		/// <summary>
		/// This property is not a dependency property. The setter also swaps the inner box's
		/// background, light gray when read-only and white otherwise.
		/// </summary>
		public bool IsReadOnly {
			get {
				return TextBox.IsReadOnly;
			} set {
				TextBox.IsReadOnly = value;
				TextBox.Background = IsReadOnly ? new SolidColorBrush(Colors.LightGray) : new SolidColorBrush(Colors.White);
			}
		}

		public DataTemplate AtomicTemplate
		{
			get { return (DataTemplate)GetValue(AtomicTemplateProperty); }
			set { SetValue(AtomicTemplateProperty, value); }
		}

		public DataTemplate OpenTemplate
		{
			get { return (DataTemplate)GetValue(OpenTemplateProperty); }
			set { SetValue(OpenTemplateProperty, value); }
		}

		public DataTemplate CloseTemplate
		{
			get { return (DataTemplate)GetValue(CloseTemplateProperty); }
			set { SetValue(CloseTemplateProperty, value); }
		}

		public bool IsSource
		{
			get { return Value.GetBooleanValue(GetValue(TokenizedTextBoxView.IsSourceProperty), false); }
			set { SetValue(TokenizedTextBoxView.IsSourceProperty, value); }
		}

		public bool SpellCheckEnabled
		{
			get { return Value.GetBooleanValue(GetValue(SpellCheckEnabledProperty), false); }
			set { SetValue(SpellCheckEnabledProperty, value); }
		}

		public TELTATRO.AppKit.IResponder Responder { get; set; }
		public string Lang { get; set; }

		/// <summary>
		/// Defaults to English and no responder.
		/// </summary>
		public TokenizedTextBoxView()
			: this("en", null)
		{
		}

		/// <summary>
		/// InitializeComponent must run first because it creates TextBox from the XAML. The
		/// highlight adorner is attached only if GetAdornerLayer finds a layer at construction
		/// time; otherwise the box gets no adorner. The language is set the same way OnLangChanged
		/// does, but without restarting spell checking.
		/// </summary>
		public TokenizedTextBoxView(string language, TELTATRO.AppKit.IResponder responder)
		{
			InitializeComponent();
			Responder = responder;

			if (TextBox != null)
			{
				TextBox.Responder = responder;

				AdornerLayer aLayer = AdornerLayer.GetAdornerLayer(TextBox);
				if (aLayer != null)
				{
					HighlightTextBoxAdorner ad = new HighlightTextBoxAdorner(TextBox);
					TextBox.Adorner = ad;

					aLayer.Add(ad);

				}
			}

			if (String.IsNullOrEmpty(language))
			{
				Language = null;
			}
			else
			{
				Language = XmlLanguage.GetLanguage(language);
			}
		}

		public bool IsInTMEditMode
		{
			get { return (bool)GetValue(IsInTMEditModeProperty); }
			set { SetValue(IsInTMEditModeProperty, value); }
		}

		/// <summary>
		/// Marking the event handled stops the text box's built-in undo, and the application's undo
		/// command is invoked through the responder instead; PreviewRedo does the same for redo.
		/// </summary>
		void PreviewUndo(object sender, ExecutedRoutedEventArgs args)
		{
			args.Handled = true;
			TELTATRO.AppKit.CommandRouter.TryInvoke(
				this.Responder, this, new EditUndoCommand(), args.Parameter);
		}

		void PreviewRedo(object sender, ExecutedRoutedEventArgs args)
		{
			args.Handled = true;
			TELTATRO.AppKit.CommandRouter.TryInvoke(
				this.Responder, this, new EditRedoCommand(), args.Parameter);
		}

		/// <summary>
		/// Undo and redo are always enabled here and routing stops. Handled stays false, which
		/// leaves the event open to other handlers.
		/// </summary>
		void CanUndoRedo(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = true;
			e.ContinueRouting = false;
			e.Handled = false;
		}

		/// <summary>
		/// Forwards the routed command itself; a command that is not an AppKit Command is passed on
		/// as null.
		/// </summary>
		void PassToLegacy(object sender, ExecutedRoutedEventArgs args)
		{
			args.Handled = true;
			TELTATRO.AppKit.CommandRouter.TryInvoke(
				this.Responder,
				this,
				args.Command as TELTATRO.AppKit.Command,
				args.Parameter
				);
		}

		/// <summary>
		/// Enables the command and marks it handled, while still allowing it to keep routing.
		/// </summary>
		void CanRetrieveTag(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = true;
			e.ContinueRouting = true;
			e.Handled = true;
		}

		void DoRetrieveTag(object sender, ExecutedRoutedEventArgs args)
		{
		}

		void CanCopySource(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = true;
			e.ContinueRouting = false;
			e.Handled = true;
		}

		void DoCopySource(object sender, ExecutedRoutedEventArgs args)
		{
		}

		/// <summary>
		/// Enabled only when the inner box has a non-empty selection; routing stops here.
		/// </summary>
		void CanUploadTermbaseTerm(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = TextBox.Selection.Text.Length > 0;
			e.ContinueRouting = false;
			e.Handled = true;
		}

		void DoUploadTermbaseTerm(object sender, ExecutedRoutedEventArgs args)
		{
		}
	}
}
