using System;
using System.Threading;
using System.Threading.Tasks;

namespace Google.Play.Games.GpuCheck
{
  /// <summary>
  /// Provides utility methods for working with disposable objects and asynchronous disposal patterns.
  /// </summary>
  /// <remarks>The DisposableExtension class enables adaptation of synchronous disposable objects to support
  /// asynchronous disposal using the IAsyncDisposable interface. This is useful in scenarios where asynchronous
  /// cleanup is required, such as when working with asynchronous resource management or interop scenarios. The methods
  /// in this class are thread-safe and can be used to enhance compatibility between disposable types.</remarks>
  public static class DisposableExtension
  {
    /// <summary>
    /// Converts an IDisposable instance to an asynchronous disposable wrapper.
    /// </summary>
    /// <remarks>The returned IAsyncDisposable will call the Dispose method of the original IDisposable
    /// object when DisposeAsync is invoked. This is useful for integrating synchronous disposables into asynchronous
    /// dispose patterns, such as when using 'await using' statements in C#.</remarks>
    /// <param name="disposable">The IDisposable object to be wrapped as an IAsyncDisposable. If null, disposing the wrapper does nothing.</param>
    /// <returns>An IAsyncDisposable that wraps the specified IDisposable. Disposing the returned object will dispose the
    /// original IDisposable.</returns>
    public static IAsyncDisposable ToAsyncDisposable(this IDisposable disposable)
    {
      // Each call builds a separate adapter, so the at-most-once guarantee holds per adapter. Two
      // adapters over the same object will each dispose it.
      return new ToAsyncDisposableAdapter(disposable);
    }

    /// <summary>
    /// Adapts an IDisposable instance to provide asynchronous disposal support by implementing the IAsyncDisposable
    /// interface.
    /// </summary>
    /// <remarks>This class allows synchronous disposables to be used in contexts that require asynchronous
    /// disposal, such as with the 'await using' statement in C#. If the adapter has already been disposed, no
    /// further action is taken. Thread safety is guaranteed for disposal operations.</remarks>
    private sealed class ToAsyncDisposableAdapter : IAsyncDisposable
    {
      /// <summary>
      /// Not readonly because DisposeAsync clears it. Null means nothing is left to dispose.
      /// </summary>
      private IDisposable _disposable;

      /// <summary>
      /// Initializes a new instance of the ToAsyncDisposableAdapter class that wraps the specified disposable object.
      /// </summary>
      /// <param name="disposable">The disposable object to be adapted for asynchronous disposal patterns.</param>
      public ToAsyncDisposableAdapter(IDisposable disposable)
      {
        _disposable = disposable;
      }

      /// <summary>
      /// Releases the underlying disposable resources asynchronously.
      /// </summary>
      /// <remarks>This method disposes the underlying resource in a thread-safe manner. After the first
      /// call to Dispose, subsequent calls have no effect. Use this method to release resources when the object is no
      /// longer needed.</remarks>
      /// <returns>A completed ValueTask representing the asynchronous dispose operation.</returns>
      ValueTask IAsyncDisposable.DisposeAsync()
      {
        // Atomically swaps the field to null and returns its previous value, so only the first
        // caller on any thread gets the reference and Dispose runs at most once. A plain read
        // followed by a separate clear could let two concurrent calls both dispose.
        IDisposable disposable = Interlocked.Exchange(ref _disposable, null);
        // Handles a null wrapped at construction as well as every call after the first. If Dispose
        // throws, the exception surfaces from DisposeAsync and the field stays null, so a retry
        // does nothing.
        disposable?.Dispose();
        // The default ValueTask is already completed and allocates nothing, because the work above
        // finished synchronously.
        return new ValueTask();
      }
    }
  }
}
