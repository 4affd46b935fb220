/*
 * Hosts a ribbon whose table gallery passes its mouse-move and item-selection events, unchanged,
 * to static handlers on XmlTextViewModel, so the gallery's behaviour lives outside this control.
 */
namespace TELTATRO.AlignMdiEditorKit
{
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Windows.Controls.Ribbon;
using TELTATRO.XmlTextKit;

public partial class AlignRibbon : Ribbon
{
	public AlignRibbon()
	{
		// Loads the ribbon's XAML markup.
		this.InitializeComponent();
	}

	private void InsertTableGallery_PreviewMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
	{
		XmlTextViewModel.InsertTableGallery_PreviewMouseMove(sender, e);
	}

	private void InsertTableGalleryItem_Selected(object sender, RoutedEventArgs e)
	{
		XmlTextViewModel.InsertTableGalleryItem_Selected(sender, e);
	}
}
}
