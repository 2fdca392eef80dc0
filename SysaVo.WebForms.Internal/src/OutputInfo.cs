/*
 * Public-field record describing one output: ids, URL, page, writers, user attributes, an image
 * and a flags value that SetFlag edits bit by bit.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;

using System.Drawing.Imaging;
using System.Web.SessionState;

namespace SysaVo.WebForms.Internal {
  [CLSCompliant(false)]
  public sealed class OutputInfo {
    public string contentUrl;
    public string controlId;
    public string classId;
    public OutputInfoFlags flags;
    public IServerControl serverControl;
    public OutputWriterFlags outputWriterFlags;
    public Page page;
    public string stateId;
    public HtmlTextWriter imageMapWriter;
    public HtmlTextWriter tagWriter;
    public System.Web.UI.AttributeCollection userAttributes;
    public IGraphicsExImage gx;

    /// <summary>
    /// True ORs the bits of flag in and false masks them out, leaving every other bit as it was; a
    /// combined flag is set or cleared as a whole.
    /// </summary>
    public void SetFlag(OutputInfoFlags flag, bool value) {
      if(value == true) {
        flags |= flag;
      } else {
        flags &= ~flag;
      }
    }
  }
}
