using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using TELTATRO.CoreKit;
using System.Windows.Controls.Primitives;

namespace TELTATRO.LingoControlsKit {
  /// <summary>
  /// Interaction logic for SRXEditorControlSimple.xaml
  /// </summary>
  public partial class SRXEditorControlSimple : UserControl {
    /// <summary>
    /// These are plain Lists, which raise no change events. Every path that edits them calls
    /// Refresh on the grid's default view.
    /// </summary>
    public List<UserDefinedException> UserDefinedExceptionList { get; set; }
    public List<UserDefinedBreak> UserDefinedBreakList { get; set; }


    /// <summary>
    /// Constructor
    /// </summary>
    public SRXEditorControlSimple() {
      InitializeComponent();

      // delete buttons are only enabled if the user clicked on an item
      btnDeleteException.IsEnabled = false;
      btnDeleteBreak.IsEnabled = false;

      // create list to bind to rule grid source
      UserDefinedBreakList = new List<UserDefinedBreak>();
      UserDefinedExceptionList = new List<UserDefinedException>();
      ExceptionGrid.ItemsSource = UserDefinedExceptionList;
      BreakGrid.ItemsSource = UserDefinedBreakList; // List => List, no need for Collection, since we don't have WPF binding here

      // OnSelection changed of the grid, we enable the delete button
      ExceptionGrid.SelectionChanged += new SelectionChangedEventHandler(DataGrid_SelectionChanged);
      BreakGrid.SelectionChanged += new SelectionChangedEventHandler(DataGrid_SelectionChanged);

      // image
      imgAddBreak.Source = new BitmapImage(new Url("resources:Images/Add.png").ToSystemUri());
      imgDeleteBreak.Source = new BitmapImage(new Url("resources:Images/Remove.png").ToSystemUri());
      imgAddException.Source = new BitmapImage(new Url("resources:Images/Add.png").ToSystemUri());
      imgDeleteException.Source = new BitmapImage(new Url("resources:Images/Remove.png").ToSystemUri());

      // tool tips
      btnAddException.ToolTip = "Add Rule";
      btnDeleteException.ToolTip = "Delete Rule";
      btnAddBreak.ToolTip = "Add Rule";
      btnDeleteBreak.ToolTip = "Delete Rule";
    }

    /// <summary>
    /// Refresh both grids (needed after restore or otherwise when new rule data has been set)
    /// </summary>
    public void RefreshGrids() {
      // Only the list instances bound in the constructor are re-read here.
      CollectionViewSource.GetDefaultView(ExceptionGrid.ItemsSource).Refresh();
      CollectionViewSource.GetDefaultView(BreakGrid.ItemsSource).Refresh();
    }

    /// <summary>
    /// Add Button PreviewMouseLeftButtonDown Event: Adds a new Exception
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void btnAddException_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
      // The row is added on mouse-down so it already exists when the mouse-up handler searches
      // Items for it.
      UserDefinedExceptionList.Add(new UserDefinedException(string.Empty, string.Empty));
      // when there is no current row we need to commit twice so the empty add works
      ExceptionGrid.CommitEdit();
      ExceptionGrid.CommitEdit();
      CollectionViewSource.GetDefaultView(ExceptionGrid.ItemsSource).Refresh();
    }

    /// <summary>
    /// Add button PreviewMouseLeftButtonUp Event: Goes to the appropriate new row and sets focus to first cell for editing
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void btnAddException_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
      ExceptionGrid.UnselectAll(); // unselect all rows for visual clarity
      // find new row
      int index = 0;
      int desiredRow = 0;
      foreach (UserDefinedException exception in ExceptionGrid.Items) {
         // at this point we have only one row with empty values (the one we just added)!
        if (exception.BeforeException == string.Empty && exception.AfterException == string.Empty) {          
          desiredRow = index;
        }
        index++; 
      }
      // set focus to first cell of new row for user edit
      ExceptionGrid.CurrentCell = new DataGridCellInfo(ExceptionGrid.Items[desiredRow], ExceptionGrid.Columns[0]);
      ExceptionGrid.BeginEdit();
    }

    /// <summary>
    /// delete button click event: deletes rows selected by user
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void btnDeleteException_Click(object sender, RoutedEventArgs e) {
      // item is typed object here, so == compares references. Only the exact selected instances
      // are removed.
      foreach (var item in ExceptionGrid.SelectedItems) {
        foreach (var myItem in UserDefinedExceptionList) {
          if (item == myItem) {
            UserDefinedExceptionList.Remove(myItem);
            // Stops right after Remove so the inner loop never continues over the list it just
            // changed.
            break;
          }
        }
      }
      ExceptionGrid.UnselectAll();
      // This follows UnselectAll on purpose: clearing the selection raises SelectionChanged, which
      // enables the button again.
      btnDeleteException.IsEnabled = false;

      CollectionViewSource.GetDefaultView(ExceptionGrid.ItemsSource).Refresh();
    }

    /// <summary>
    /// Add Button PreviewMouseLeftButtonDown Event: Adds a new Break
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void btnAddBreak_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
      UserDefinedBreakList.Add(new UserDefinedBreak(string.Empty, string.Empty));
      // when there is no current row we need to commit twice so the empty add works
      BreakGrid.CommitEdit();
      BreakGrid.CommitEdit();

      CollectionViewSource.GetDefaultView(BreakGrid.ItemsSource).Refresh();
    }

    /// <summary>
    /// Add button PreviewMouseLeftButtonUp Event: Goes to the appropriate new row and sets focus to first cell for editing
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void btnAddBreak_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
      // Same row search as for exceptions. Null values never match string.Empty.
      BreakGrid.UnselectAll(); // unselect all rows for visual clarity
      // find new row
      int index = 0;
      int desiredRow = 0;
      foreach (UserDefinedBreak item in BreakGrid.Items) {
         // at this point we have only one row with empty values (the one we just added)!   
        if (item.BeforeBreak == string.Empty && item.AfterBreak == string.Empty) {
          desiredRow = index;
        }
        index++;
      }
      // set focus to first cell of new row for user edit
      BreakGrid.CurrentCell = new DataGridCellInfo(BreakGrid.Items[desiredRow], BreakGrid.Columns[0]);
      BreakGrid.BeginEdit();
    }

    /// <summary>
    /// delete button click event: deletes rows selected by user
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void btnDeleteBreak_Click(object sender, RoutedEventArgs e) {
      foreach (var item in BreakGrid.SelectedItems) {
        foreach (var myItem in UserDefinedBreakList) {
          // Reference comparison, so two pairs with equal strings are still told apart.
          if (item == myItem) {
            UserDefinedBreakList.Remove(myItem);
            break;
          }
        }
      }
      BreakGrid.UnselectAll();
      // Must come after UnselectAll, whose SelectionChanged would otherwise re-enable the button.
      btnDeleteBreak.IsEnabled = false;

      CollectionViewSource.GetDefaultView(BreakGrid.ItemsSource).Refresh();
    }    

    /// <summary>
    /// Enables delete button on single selection
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void DataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e) {
      if (sender is DataGrid) {
        // These names must match the grids' x:Name in the XAML, or no delete button is enabled.
        // Any selection change enables the button, including one that leaves nothing selected.
        if ((sender as DataGrid).Name == "ExceptionGrid") {
          btnDeleteException.IsEnabled = true;
        } else if ((sender as DataGrid).Name == "BreakGrid") {
          btnDeleteBreak.IsEnabled = true;
        }
      }
    }
  }
}
