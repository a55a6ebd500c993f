using System.Runtime.CompilerServices;

// The tests drive the models through the internal members the view models use.
[assembly: InternalsVisibleTo("ADQ.Tests")]
