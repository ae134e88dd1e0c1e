using Avalonia.Controls;

namespace AppUiFramework.Testing
{
    // Do not name "GetControl"
    // R# messes up navigation otherwise in test classes 
    // when you do "find all kind of uses with Text search" and skip some of them in code.
    // R# includes both GetControl functions and definitions sites in such cases.
    public delegate Control GetControlDelegate();
}
