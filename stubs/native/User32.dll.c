/* Stand-in for User32.dll (Windows): user32.c again, for the DllImports that write the name capitalised
   (file names are case-sensitive here). Built as libUser32.dll.so, a name Mono probes for "User32.dll";
   a plain User32.c would clash with user32.c, as MSBuild batches file names without regard to case. */
#include "user32.c"
