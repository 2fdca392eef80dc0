/*
 * Highlight flags for a command (on, off, pushed and selected), combinable as bits, with None as
 * zero.
 */
using System;
using System.Drawing.Design;
using System.Security.Permissions;

using SysaVo.WebForms.Internal;

namespace SysaVo.WebForms.Internal
{
	[Flags]
	public enum HiliteFlags
	{
    None     = 0x0000,
    On       = 0x0001,
    Off      = 0x0002,
    Pushed   = 0x0004,
    Selected = 0x0008,
	}
}
