// Stand-in for Add-in Express's ribbon controls: a tab holds groups, a group holds buttons; the
// host's ribbon shows them by Id and hands a click back through ADXAddinModule.OnRibbonAction.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace AddinExpress.MSO
{
    public delegate void ADXRibbonOnAction_EventHandler(object sender, IRibbonControl control, bool pressed);

    /// <summary>The control the host passes to a ribbon callback; Context is the window it sits in.</summary>
    public interface IRibbonControl
    {
        string Id { get; }
        object Context { get; }
    }

    [Flags]
    public enum ADXRibbons
    {
        ADXRibbonWordDocument = 1,
        ADXRibbonExcelWorkbook = 2,
        ADXRibbonPowerPointPresentation = 4,
        ADXRibbonOutlookInspector = 8
    }

    public enum ADXRibbonXControlSize
    {
        ADXRibbonXControlSizeRegular,
        ADXRibbonXControlSizeLarge
    }

    public abstract class ADXRibbonControl : Component
    {
        protected ADXRibbonControl(IContainer container)
        {
            container.Add(this);
        }

        public string Id { get; set; }
        public string Caption { get; set; }
        public ADXRibbons Ribbons { get; set; }
        public Color ImageTransparentColor { get; set; }
        public List<ADXRibbonControl> Controls { get; } = new List<ADXRibbonControl>();
    }

    public class ADXRibbonTab : ADXRibbonControl
    {
        public ADXRibbonTab(IContainer container) : base(container)
        {
        }
    }

    public class ADXRibbonGroup : ADXRibbonControl
    {
        public ADXRibbonGroup(IContainer container) : base(container)
        {
        }
    }

    public class ADXRibbonButton : ADXRibbonControl
    {
        public ADXRibbonButton(IContainer container) : base(container)
        {
        }

        public Image Glyph { get; set; }
        public ADXRibbonXControlSize Size { get; set; }
        public event ADXRibbonOnAction_EventHandler OnClick;

        internal void Click(IRibbonControl control, bool pressed)
        {
            OnClick?.Invoke(this, control, pressed);
        }
    }
}
