using System.Windows;
using System.Windows.Controls;
using TELTATRO.CoreKit;
using System.Windows.Controls.Primitives;

namespace TELTATRO.LingoControlsKit {
  /// <summary>
  /// Interaction logic for SRXEditorControl.xaml
  /// </summary>
  public partial class SRXEditorControl : UserControl {
    public SRXEditorControl() {
      InitializeComponent();
    }
  }

  /// <summary>
  /// Class for user defined exceptions pair
  /// </summary>
  public class UserDefinedException { 
    /// <summary>
    /// WPF's DataGrid needs a public parameterless constructor before it can add blank rows of this
    /// type. Both values stay null until set.
    /// </summary>
    public UserDefinedException() {}

    /// <summary>
    /// The add buttons create pairs with both sides string.Empty, and the new-row search matches on
    /// exactly that.
    /// </summary>
    public UserDefinedException(string beforeEx, string afterEx) {
      BeforeException = beforeEx;
      AfterException = afterEx;
    }
    
    public string BeforeException { get; set; }
    public string AfterException { get; set; }
  }

  /// <summary>
  /// Class for user defined break pair
  /// </summary>
  public class UserDefinedBreak {
    /// <summary>
    /// Same parameterless-constructor rule as the exception pair.
    /// </summary>
    public UserDefinedBreak() { }

    public UserDefinedBreak(string beforeB, string afterB) { 
      BeforeBreak = beforeB;
      AfterBreak = afterB;
    }

    public string BeforeBreak { get; set; }
    public string AfterBreak { get; set; }
  }
}
