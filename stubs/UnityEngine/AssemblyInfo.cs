// Stands in for the Unity engine; it is not the Unity engine. The InControl stand-in reads the
// frame count and the mouse movement, which Unity keeps to itself.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("InControl")]
