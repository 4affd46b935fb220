using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TELTATRO.LingoEditorKit;
using TELTATRO.LingoTranslationMemoryInterfaceKit;

namespace TELTATRO.LingoGridKit
{
	/// <summary>
	/// A cell of the translation memory grid: the text of one variant of a unit in a segment text box (a TokenizedTextBoxView),
	/// refreshed when the variant changes. Edits reach the grid through the text box's TokenizedStringChange.
	/// </summary>
	public class BaseLingoSegmentEditor : UserControl
	{
		/// <summary>The variant shown.</summary>
		public static readonly DependencyProperty VSegmentProperty = DependencyProperty.Register("VSegment",
			typeof(TranslationUnitVariant), typeof(BaseLingoSegmentEditor), new PropertyMetadata(OnVSegmentChanged));

		/// <summary>An empty cell.</summary>
		public BaseLingoSegmentEditor()
		{
			View = new TokenizedTextBoxView();
			Content = View;
		}

		/// <summary>The segment text box.</summary>
		public TokenizedTextBoxView View { get; private set; }

		public TranslationUnitVariant VSegment
		{
			get { return (TranslationUnitVariant)GetValue(VSegmentProperty); }
			set { SetValue(VSegmentProperty, value); }
		}

		/// <summary>Whether the variant is the unit's source (inherited by the text box).</summary>
		public bool IsSource
		{
			// Set on this control, not on View; the box takes it by inheritance.
			get { return (bool)GetValue(TokenizedTextBoxView.IsSourceProperty); }
			set { SetValue(TokenizedTextBoxView.IsSourceProperty, value); }
		}

		/// <summary>How Tab moves through the cell.</summary>
		public KeyboardNavigationMode TabNavigation
		{
			get { return KeyboardNavigation.GetTabNavigation(this); }
			set { KeyboardNavigation.SetTabNavigation(this, value); }
		}

		/// <summary>
		/// Moves the PropertyChanged handler from the old variant to the new one, so only the shown
		/// variant updates this cell and a dropped variant stops referring to it. A null variant
		/// empties the text box.
		/// </summary>
		private static void OnVSegmentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			BaseLingoSegmentEditor editor = (BaseLingoSegmentEditor)d;
			TranslationUnitVariant oldVariant = e.OldValue as TranslationUnitVariant;
			if (oldVariant != null)
				oldVariant.PropertyChanged -= editor.Variant_PropertyChanged;
			TranslationUnitVariant variant = e.NewValue as TranslationUnitVariant;
			if (variant != null)
				variant.PropertyChanged += editor.Variant_PropertyChanged;
			editor.View.TokenizedString = variant == null ? null : variant.TokenizedString;
		}

		private void Variant_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Only a change of TokenizedString matters; an equal string is not set again, so the
			// box is not reset to what it already shows.
			if (e.PropertyName == "TokenizedString" && !Equals(View.TokenizedString, VSegment.TokenizedString))
				View.TokenizedString = VSegment.TokenizedString;
		}
	}
}
