using System;
using System.Collections.Specialized;
using System.Linq;
using System.Collections.ObjectModel;
using System.Threading;
using System.Windows.Threading;
using System.Collections.Generic;

namespace TELTATRO.LingoControlsKit {
  /// <summary>
  /// Provides a dynamic data collection that provides notifications when items get added, removed, or when the whole list is refreshed.
  /// This implementation allows updates from non UI thread unlike the default ObservableCollection.
  /// </summary>
  public class MTObservableCollection<T> : ObservableCollection<T> {
    /// <summary>
    /// Fires when the collection changes.
    /// </summary>
    private NotifyCollectionChangedEventHandler   _collectionChanged;
    /// <summary>
    /// Subscriptions use a compare-and-swap loop instead of a lock. If another thread changes the
    /// handler list between the read and the swap, the swap fails and the combine is retried on the
    /// newer list.
    /// </summary>
    public override event  NotifyCollectionChangedEventHandler CollectionChanged {
      add {
        NotifyCollectionChangedEventHandler current, orig;
        do {
          orig    = _collectionChanged;
          current = (NotifyCollectionChangedEventHandler)  Delegate.Combine( orig, value );
        } while( Interlocked.CompareExchange( ref _collectionChanged, current, orig ) != orig );
      }
      // Mirrors add: the retry keeps a concurrent add or remove from being lost.
      remove {
        NotifyCollectionChangedEventHandler current, orig;
        do {
          orig    = _collectionChanged;
          current = (NotifyCollectionChangedEventHandler)  Delegate.Remove( orig, value );
        } while( Interlocked.CompareExchange( ref _collectionChanged, current, orig ) != orig );
      }
    }
    protected override void  OnCollectionChanged( NotifyCollectionChangedEventArgs e ) {
      // Takes one snapshot so a handler removed on another thread during the loop cannot null the
      // field mid-call.
      NotifyCollectionChangedEventHandler tmp = _collectionChanged;
      if (tmp != null) {
        Delegate[]  invocationList = tmp.GetInvocationList();
        for( int i=0; i<invocationList.Length; i++ ) {
          NotifyCollectionChangedEventHandler nh = invocationList[i] as NotifyCollectionChangedEventHandler;
          // Static handlers have no Target and are called directly on the raising thread.
          DispatcherObject dispatcherObject = nh.Target as DispatcherObject;
          // Handlers owned by another dispatcher's thread are queued at DataBind priority and get
          // Reset instead of e. By the time they run, the queued index-based args may no longer
          // match the collection.
          if( dispatcherObject != null && dispatcherObject.Dispatcher != null && !dispatcherObject.Dispatcher.CheckAccess() ) {
            // Note: For thread-safe operations on this MTObservableCollection, don't use the same lock across InvokeAsync and write lock blocks, 
            //   as this , "InvokeAsync (which is non-blocking) -> Lock block -> write in block" will result in a dead-lock.
            dispatcherObject.Dispatcher.BeginInvoke( 
                  DispatcherPriority.DataBind, 
                  (System.Action) (()=>nh.Invoke( this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset) )) );
          } else {
            nh.Invoke (this, e);
          }
        }
      }
    }
  }
}
