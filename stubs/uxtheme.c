/* Stand-in for Windows' uxtheme.dll, which Mono on Linux lacks: NativeTreeView calls SetWindowTheme
   when its handle is made. Built by gcc into libuxtheme.so beside the test and example assemblies.
   Themes do not exist here, so it changes nothing and reports success (S_OK). */
int SetWindowTheme(void *hwnd, const void *subAppName, const void *subIdList)
{
    return 0;
}
