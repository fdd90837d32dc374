/*
 * Shows details of a selected document and meeting. It holds them in dependency properties that
 * also raise PropertyChanged. Its event handlers do no work themselves: they call the public
 * method of the same name on the nearest UserControlBase ancestor through reflection.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using com.cyvotro.twelve.Windows.Data.TwelveEntity;
using com.cyvotro.twelve.Windows.Utility.Assistants;

namespace com.cyvotro.twelve.Windows.App.Controls.Overview
{
  public partial class AnnotationDetail : INotifyPropertyChanged
  {
    #region DepandencyProperty

    public static readonly DependencyProperty SelectedDocumentProperty = DependencyProperty.Register("SelectedDocument", typeof(DocumentBase), typeof(AnnotationDetail));
    public static readonly DependencyProperty SelectedMeetingProperty = DependencyProperty.Register("SelectedMeeting", typeof(Meeting), typeof(AnnotationDetail));

    #endregion

    #region Properties

    public UserControlBase ParentControl
    {
      get
      {
        // The visual tree is searched again on every access, so the result follows wherever the
        // control is currently placed.
        return VisualTreeAssistant.FindParent<UserControlBase>(this);
      }
    }

    public DocumentBase SelectedDocument
    {
      get { return (DocumentBase)GetValue(SelectedDocumentProperty); }

      set
      {
        // Setting the same value again returns early, so neither the dependency property nor
        // PropertyChanged fires.
        if (Equals(SelectedDocument, value))
        {
          return;
        }
        SetValue(SelectedDocumentProperty, value);
        OnPropertyChanged("SelectedDocument");
      }
    }

    public Meeting SelectedMeeting
    {
      get { return (Meeting)GetValue(SelectedMeetingProperty); }

      set
      {
        if (Equals(SelectedMeeting, value))
        {
          return;
        }
        SetValue(SelectedMeetingProperty, value);
        OnPropertyChanged("SelectedMeeting");
      }
    }

    #endregion

    #region Constructor

    public AnnotationDetail()
    {
      InitializeComponent();
    }

    #endregion

    #region Events

    private void OpenMeeting(object sender, RoutedEventArgs e)
    {
      // Reflection looks the method up by name on the parent's runtime type. The parent must have
      // exactly one public method of that name that takes these two arguments. GetMethod throws
      // AmbiguousMatchException if it finds overloads.
      ParentControl.GetType().GetMethod("OpenMeeting").Invoke(ParentControl, new[] { sender, e });
    }

    private void OpenDocument(object sender, RoutedEventArgs e)
    {
      ParentControl.GetType().GetMethod("OpenDocument").Invoke(ParentControl, new[] { sender, e });
    }

    private void Select(object sender, MouseButtonEventArgs e)
    {
      ParentControl.GetType().GetMethod("Select").Invoke(ParentControl, new[] { sender, e });
    }

    public void OpenBookmark(object sender, RoutedPropertyChangedEventArgs<object> e)
    {
      ParentControl.GetType().GetMethod("OpenBookmark").Invoke(ParentControl, new[] { sender, e });
    }

    #endregion

    #region PropertyChanged

    [field: NonSerialized]
    public event PropertyChangedEventHandler PropertyChanged;

    public virtual void OnPropertyChanged(string propertyName)
    {
      // The handler is copied to a local first, so a subscriber removed between the null check and
      // the call cannot cause a null invocation.
      var eh = PropertyChanged;

      if (eh != null)
      {
        eh(this, new PropertyChangedEventArgs(propertyName));
      }
    }

    #endregion
  }
}
