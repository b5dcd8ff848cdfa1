using System.Runtime.InteropServices;

// Rhino identifies a plug-in by the Guid of its assembly.
[assembly: Guid("5C0E8D2A-7F3B-4E61-9A4D-2B8F6C1E9D37")]
