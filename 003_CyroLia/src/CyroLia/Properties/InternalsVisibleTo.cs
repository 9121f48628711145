// The tests drive internal classes and members (RarControl, the playlist's loaders) directly.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("CyroLia.Tests")]
