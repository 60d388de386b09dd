/*
 * Layer permission flags that combine bitwise; None (0) means no permission.
 */
using System;

namespace Rendario.Applications.Perseus.Project
{
    [Flags]
    public enum LayerPermission
    {
        None = 0,
        Visible = 1
    }
}
