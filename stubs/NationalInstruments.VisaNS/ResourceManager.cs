// Stand-in for the VISA library (resource manager and message-based sessions), limited to what
// INSTRUMENTS/src/Visa.cs calls. The only resource is the simulated multimeter on USB, see
// SimMultimeter.cs; there is no GPIB instrument on the simulated bench.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.VisaNS
{
    /// <summary>
    /// Lists the instruments on the simulated bench and opens sessions to them.
    /// </summary>
    public class ResourceManager
    {
        private static readonly ResourceManager LocalManager = new ResourceManager();

        private ResourceManager() { }

        public static ResourceManager GetLocalManager() => LocalManager;

        /// <summary>Resource names matching the expression; only "?*" (all resources) is supported.</summary>
        public string[] FindResources(string expression)
        {
            if (expression != "?*")
                throw new NotSupportedException("Only the expression \"?*\" is supported.");
            return new[] { SimMultimeter.ResourceName };
        }

        /// <summary>Opens a session to a resource; throws for an unknown resource name.</summary>
        public Session Open(string resourceName)
        {
            if (resourceName == SimMultimeter.ResourceName)
                return new UsbSession(resourceName, SimMultimeter.ModelName, new SimMultimeter().Answer);
            throw new ArgumentException("Resource '" + resourceName + "' not found.", nameof(resourceName));
        }
    }

    /// <summary>
    /// An open connection to a resource; using it after Dispose throws ObjectDisposedException.
    /// </summary>
    public abstract class Session : IDisposable
    {
        private readonly string _resourceName;
        private bool _disposed;

        protected Session(string resourceName) => _resourceName = resourceName;

        public string ResourceName { get { ThrowIfDisposed(); return _resourceName; } }

        public void Dispose() => _disposed = true;

        protected void ThrowIfDisposed()
        {
            if (_disposed)
                throw new ObjectDisposedException(GetType().Name);
        }
    }

    /// <summary>
    /// A session that exchanges text: Write sends a command, ReadString returns the pending answer.
    /// </summary>
    public abstract class MessageBasedSession : Session
    {
        private readonly string _modelName;
        private readonly Func<string, string> _instrument;
        private string _pendingAnswer;

        /// <param name="instrument">Answers a command, or returns null when there is nothing to read.</param>
        protected MessageBasedSession(string resourceName, string modelName, Func<string, string> instrument) : base(resourceName)
        {
            _modelName = modelName;
            _instrument = instrument;
        }

        public string ModelName { get { ThrowIfDisposed(); return _modelName; } }

        public void Write(string command)
        {
            ThrowIfDisposed();
            _pendingAnswer = _instrument(command);
        }

        /// <summary>Returns the answer to the last command; with none pending the read times out.</summary>
        public string ReadString()
        {
            ThrowIfDisposed();
            string answer = _pendingAnswer ?? throw new TimeoutException("Timeout expired before the read operation completed.");
            _pendingAnswer = null;
            return answer;
        }
    }

    public class UsbSession : MessageBasedSession
    {
        internal UsbSession(string resourceName, string modelName, Func<string, string> instrument) : base(resourceName, modelName, instrument) { }
    }

    public class GpibSession : MessageBasedSession
    {
        internal GpibSession(string resourceName, string modelName, Func<string, string> instrument) : base(resourceName, modelName, instrument) { }
    }
}
