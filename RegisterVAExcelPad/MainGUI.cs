/*
 * Adds one entry per module to the lvModules list view, so the user can pick which import or
 * export job to run. The switch in Add maps each module value to a named group, an icon key and a
 * pair of colours. The label is derived from the module's ModuleAttribute description.
 * Administrator mode overrides the caller's enabled flag before any item is built. Each item's Tag
 * stores the module as an int, so whatever later reads a selected item has to cast Tag back to
 * E.Modules.
 */
using BELNOLIOCommonClasses.Helpers;
using log4net;
using OfficeOpenXml;
using RegisterVACommon;
using RegisterVAExcelPad.Attributes;
using RegisterVAPluginLib;
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.ConstrainedExecution;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace RegisterVAExcelPad
{
    public partial class MainGUI : DockContent
    {
        #region Medlemmar
        /// <summary>
        /// Builds at most one ListViewItem for module m and appends it to lvModules.Items, so
        /// calling it twice for the same module gives two entries. Items appear within their group
        /// in the order the caller adds them. The enabled flag only chooses between the Defs
        /// enabled and disabled colour pairs. ListViewItem has no enabled state, so the greyed look
        /// is the only sign of access that this method puts on the item.
        /// </summary>
        private void Add(E.Modules m, bool enabled)
        {
            // Administrator mode wins over the argument: even a caller passing false gets an item
            // in the enabled colours while Globals.Instance.AdministratorMode is set.
            if (Globals.Instance.AdministratorMode)
                enabled = true;

            // There is no default branch, so a module value not named in a case adds nothing and
            // the method returns silently; a new enum member needs its own case here before it can
            // appear in the list.
            switch (m)
            {
                // Artiklar
                case E.Modules.EXPORT_ARTICLES:
                    // The label comes from the text after the last '-' in the attribute
                    // description, trimmed. For example, a description "A - B" splits into "A "
                    // and " B", and Last plus Trim gives "B"; with "A - B - C" it gives "C". Split
                    // always returns at least one element, so Last cannot fail on an empty
                    // sequence; a description without '-' is used whole. If the attribute or its
                    // Description is null, the ?. chain leaves Text null.
                    this.lvModules.Items.Add(new ListViewItem
                    {
                        Text = AttributeHelper.GetAttribute<ModuleAttribute>((Enum)m)?.Description?.Split('-')?.Last()?.Trim(),
                        Group = this.lvModules.Groups["Artiklar"],
                        Tag = (int)m,
                        ImageKey = "uploadImage1.png",
                        ForeColor = enabled ? Defs.COLOR_ENABLED_FORECOLOR : Defs.COLOR_DISABLED_FORECOLOR,
                        BackColor = enabled ? Defs.COLOR_ENABLED_BACKCOLOR : Defs.COLOR_DISABLED_BACKCOLOR
                    });
                    // Each case ends with break because C# forbids falling through into the next
                    // case label; every branch adds exactly one item.
                    break;
                // Importing articles uses the download icon and exporting uses the upload icon, so
                // the icon tells the direction of the transfer while the group gives the data
                // area.
                case E.Modules.IMPORT_ARTICLES:
                    this.lvModules.Items.Add(new ListViewItem
                    {
                        Text = AttributeHelper.GetAttribute<ModuleAttribute>((Enum)m)?.Description?.Split('-')?.Last()?.Trim(),
                        Group = this.lvModules.Groups["Artiklar"],
                        Tag = (int)m,
                        ImageKey = "downloadImage1.png",
                        ForeColor = enabled ? Defs.COLOR_ENABLED_FORECOLOR : Defs.COLOR_DISABLED_FORECOLOR,
                        BackColor = enabled ? Defs.COLOR_ENABLED_BACKCOLOR : Defs.COLOR_DISABLED_BACKCOLOR
                    });
                    break;
                // The two manual delivery modules go into the "Lager" group together with
                // CLEARSTOCK. Incoming uses the download icon and outgoing uses the upload icon,
                // following the same direction convention as the import and export cases.
                case E.Modules.MANUAL_DELIVERY_IN:
                    this.lvModules.Items.Add(new ListViewItem
                    {
                        Text = AttributeHelper.GetAttribute<ModuleAttribute>((Enum)m)?.Description?.Split('-')?.Last()?.Trim(),
                        Group = this.lvModules.Groups["Lager"],
                        Tag = (int)m,
                        ImageKey = "downloadImage1.png",
                        ForeColor = enabled ? Defs.COLOR_ENABLED_FORECOLOR : Defs.COLOR_DISABLED_FORECOLOR,
                        BackColor = enabled ? Defs.COLOR_ENABLED_BACKCOLOR : Defs.COLOR_DISABLED_BACKCOLOR
                    });
                    break;
                // MANUAL_DELIVERY_OUT is the outgoing counterpart of the case above and keeps the
                // same "Lager" group key, so both deliveries sit side by side in the list.
                case E.Modules.MANUAL_DELIVERY_OUT:
                    this.lvModules.Items.Add(new ListViewItem
                    {
                        Text = AttributeHelper.GetAttribute<ModuleAttribute>((Enum)m)?.Description?.Split('-')?.Last()?.Trim(),
                        Group = this.lvModules.Groups["Lager"],
                        Tag = (int)m,
                        ImageKey = "uploadImage1.png",
                        ForeColor = enabled ? Defs.COLOR_ENABLED_FORECOLOR : Defs.COLOR_DISABLED_FORECOLOR,
                        BackColor = enabled ? Defs.COLOR_ENABLED_BACKCOLOR : Defs.COLOR_DISABLED_BACKCOLOR
                    });
                    break;
                // CLEARSTOCK is neither an import nor an export, so it gets its own image key
                // instead of the upload or download icon. That key must exist in the image list
                // bound to lvModules for an icon to be drawn.
                case E.Modules.CLEARSTOCK:
                    this.lvModules.Items.Add(new ListViewItem
                    {
                        Text = AttributeHelper.GetAttribute<ModuleAttribute>((Enum)m)?.Description?.Split('-')?.Last()?.Trim(),
                        Group = this.lvModules.Groups["Lager"],
                        Tag = (int)m,
                        ImageKey = "0-32.png",
                        ForeColor = enabled ? Defs.COLOR_ENABLED_FORECOLOR : Defs.COLOR_DISABLED_FORECOLOR,
                        BackColor = enabled ? Defs.COLOR_ENABLED_BACKCOLOR : Defs.COLOR_DISABLED_BACKCOLOR
                    });
                    break;
                // Försäljningspriser
                case E.Modules.EXPORT_SALES_PRICES:
                    // Group lookup is by the exact string key, including the Swedish letters. A
                    // key that does not match a group defined on lvModules will not place the item
                    // in the intended group, so any renaming has to change both places together.
                    this.lvModules.Items.Add(new ListViewItem
                    {
                        Text = AttributeHelper.GetAttribute<ModuleAttribute>((Enum)m)?.Description?.Split('-')?.Last()?.Trim(),
                        Group = this.lvModules.Groups["Försäljningspriser"],
                        Tag = (int)m,
                        ImageKey = "uploadImage1.png",
                        ForeColor = enabled ? Defs.COLOR_ENABLED_FORECOLOR : Defs.COLOR_DISABLED_FORECOLOR,
                        BackColor = enabled ? Defs.COLOR_ENABLED_BACKCOLOR : Defs.COLOR_DISABLED_BACKCOLOR
                    });
                    break;
                // The import counterpart of the sales price export above, in the same
                // "Försäljningspriser" group and with the download icon.
                case E.Modules.IMPORT_SALES_PRICES:
                    this.lvModules.Items.Add(new ListViewItem
                    {
                        Text = AttributeHelper.GetAttribute<ModuleAttribute>((Enum)m)?.Description?.Split('-')?.Last()?.Trim(),
                        Group = this.lvModules.Groups["Försäljningspriser"],
                        Tag = (int)m,
                        ImageKey = "downloadImage1.png",
                        ForeColor = enabled ? Defs.COLOR_ENABLED_FORECOLOR : Defs.COLOR_DISABLED_FORECOLOR,
                        BackColor = enabled ? Defs.COLOR_ENABLED_BACKCOLOR : Defs.COLOR_DISABLED_BACKCOLOR
                    });
                    break;
                // Övrigt
                case E.Modules.EXAMPLEFILES:
                    // EXAMPLEFILES is the only module in the "Övrigt" group and uses a folder
                    // image key instead of a direction icon, because it is not tied to a
                    // direction.
                    this.lvModules.Items.Add(new ListViewItem
                    {
                        Text = AttributeHelper.GetAttribute<ModuleAttribute>((Enum)m)?.Description?.Split('-')?.Last()?.Trim(),
                        Group = this.lvModules.Groups["Övrigt"],
                        Tag = (int)m,
                        ImageKey = "full-folder-48.png",
                        ForeColor = enabled ? Defs.COLOR_ENABLED_FORECOLOR : Defs.COLOR_DISABLED_FORECOLOR,
                        BackColor = enabled ? Defs.COLOR_ENABLED_BACKCOLOR : Defs.COLOR_DISABLED_BACKCOLOR
                    });
                    break;
                // Inköpspriser
                case E.Modules.EXPORT_PURCHASE_PRICES:
                    // Purchase prices follow the same export-then-import pairing as sales prices
                    // but in their own "Inköpspriser" group, so the two price kinds are listed
                    // separately.
                    this.lvModules.Items.Add(new ListViewItem
                    {
                        Text = AttributeHelper.GetAttribute<ModuleAttribute>((Enum)m)?.Description?.Split('-')?.Last()?.Trim(),
                        Group = this.lvModules.Groups["Inköpspriser"],
                        Tag = (int)m,
                        ImageKey = "uploadImage1.png",
                        ForeColor = enabled ? Defs.COLOR_ENABLED_FORECOLOR : Defs.COLOR_DISABLED_FORECOLOR,
                        BackColor = enabled ? Defs.COLOR_ENABLED_BACKCOLOR : Defs.COLOR_DISABLED_BACKCOLOR
                    });
                    break;
                // The import half of the purchase price pair, with the download icon.
                case E.Modules.IMPORT_PURCHASE_PRICES:
                    this.lvModules.Items.Add(new ListViewItem
                    {
                        Text = AttributeHelper.GetAttribute<ModuleAttribute>((Enum)m)?.Description?.Split('-')?.Last()?.Trim(),
                        Group = this.lvModules.Groups["Inköpspriser"],
                        Tag = (int)m,
                        ImageKey = "downloadImage1.png",
                        ForeColor = enabled ? Defs.COLOR_ENABLED_FORECOLOR : Defs.COLOR_DISABLED_FORECOLOR,
                        BackColor = enabled ? Defs.COLOR_ENABLED_BACKCOLOR : Defs.COLOR_DISABLED_BACKCOLOR
                    });
                    break;
                // Rabattavtal
                case E.Modules.EXPORT_DISCOUNT_AGREEMENTS:
                    // Discount agreement export, grouped under "Rabattavtal" and labelled by the
                    // last '-' segment like most other cases.
                    this.lvModules.Items.Add(new ListViewItem
                    {
                        Text = AttributeHelper.GetAttribute<ModuleAttribute>((Enum)m)?.Description?.Split('-')?.Last()?.Trim(),
                        Group = this.lvModules.Groups["Rabattavtal"],
                        Tag = (int)m,
                        ImageKey = "uploadImage1.png",
                        ForeColor = enabled ? Defs.COLOR_ENABLED_FORECOLOR : Defs.COLOR_DISABLED_FORECOLOR,
                        BackColor = enabled ? Defs.COLOR_ENABLED_BACKCOLOR : Defs.COLOR_DISABLED_BACKCOLOR
                    });
                    break;
                // Discount agreement import, in the same group as the export and with the download
                // icon.
                case E.Modules.IMPORT_DISCOUNT_AGREEMENTS:
                    this.lvModules.Items.Add(new ListViewItem
                    {
                        Text = AttributeHelper.GetAttribute<ModuleAttribute>((Enum)m)?.Description?.Split('-')?.Last()?.Trim(),
                        Group = this.lvModules.Groups["Rabattavtal"],
                        Tag = (int)m,
                        ImageKey = "downloadImage1.png",
                        ForeColor = enabled ? Defs.COLOR_ENABLED_FORECOLOR : Defs.COLOR_DISABLED_FORECOLOR,
                        BackColor = enabled ? Defs.COLOR_ENABLED_BACKCOLOR : Defs.COLOR_DISABLED_BACKCOLOR
                    });
                    break;
                // Order / Fakturor
                case E.Modules.IMPORT_INVOICES:
                    // Unlike most cases, the three "Order / Faktura" modules take First() instead
                    // of Last(), so the label is the text before the first '-'. For example, "A -
                    // B" gives "A". A description with no '-' still yields the whole trimmed
                    // string.
                    this.lvModules.Items.Add(new ListViewItem
                    {
                        Text = AttributeHelper.GetAttribute<ModuleAttribute>((Enum)m)?.Description?.Split('-')?.First()?.Trim(),
                        Group = this.lvModules.Groups["Order / Faktura"],
                        Tag = (int)m,
                        ImageKey = "downloadImage1.png",
                        ForeColor = enabled ? Defs.COLOR_ENABLED_FORECOLOR : Defs.COLOR_DISABLED_FORECOLOR,
                        BackColor = enabled ? Defs.COLOR_ENABLED_BACKCOLOR : Defs.COLOR_DISABLED_BACKCOLOR
                    });
                    break;
                // Uses First() for the label, like IMPORT_INVOICES; the group key is "Order /
                // Faktura", which differs from the comment above the invoice case, and only the
                // key string decides the group.
                case E.Modules.IMPORT_ORDER:
                    this.lvModules.Items.Add(new ListViewItem
                    {
                        Text = AttributeHelper.GetAttribute<ModuleAttribute>((Enum)m)?.Description?.Split('-')?.First()?.Trim(),
                        Group = this.lvModules.Groups["Order / Faktura"],
                        Tag = (int)m,
                        ImageKey = "downloadImage1.png",
                        ForeColor = enabled ? Defs.COLOR_ENABLED_FORECOLOR : Defs.COLOR_DISABLED_FORECOLOR,
                        BackColor = enabled ? Defs.COLOR_ENABLED_BACKCOLOR : Defs.COLOR_DISABLED_BACKCOLOR
                    });
                    break;
                // The third module using the First() label rule. All three in this group are
                // imports and use the download icon; none has an export case here.
                case E.Modules.IMPORT_AGREEMENTS:
                    this.lvModules.Items.Add(new ListViewItem
                    {
                        Text = AttributeHelper.GetAttribute<ModuleAttribute>((Enum)m)?.Description?.Split('-')?.First()?.Trim(),
                        Group = this.lvModules.Groups["Order / Faktura"],
                        Tag = (int)m,
                        ImageKey = "downloadImage1.png",
                        ForeColor = enabled ? Defs.COLOR_ENABLED_FORECOLOR : Defs.COLOR_DISABLED_FORECOLOR,
                        BackColor = enabled ? Defs.COLOR_ENABLED_BACKCOLOR : Defs.COLOR_DISABLED_BACKCOLOR
                    });
                    break;
                // Kunder
                case E.Modules.EXPORT_CUSTOMERS:
                    this.lvModules.Items.Add(new ListViewItem
                    {
                        Text = AttributeHelper.GetAttribute<ModuleAttribute>((Enum)m)?.Description?.Split('-')?.Last()?.Trim(),
                        Group = this.lvModules.Groups["Kunder"],
                        Tag = (int)m,
                        ImageKey = "uploadImage1.png",
                        ForeColor = enabled ? Defs.COLOR_ENABLED_FORECOLOR : Defs.COLOR_DISABLED_FORECOLOR,
                        BackColor = enabled ? Defs.COLOR_ENABLED_BACKCOLOR : Defs.COLOR_DISABLED_BACKCOLOR
                    });
                    break;
                // Customer import, with the download icon in the "Kunder" group.
                case E.Modules.IMPORT_CUSTOMERS:
                    this.lvModules.Items.Add(new ListViewItem
                    {
                        Text = AttributeHelper.GetAttribute<ModuleAttribute>((Enum)m)?.Description?.Split('-')?.Last()?.Trim(),
                        Group = this.lvModules.Groups["Kunder"],
                        Tag = (int)m,
                        ImageKey = "downloadImage1.png",
                        ForeColor = enabled ? Defs.COLOR_ENABLED_FORECOLOR : Defs.COLOR_DISABLED_FORECOLOR,
                        BackColor = enabled ? Defs.COLOR_ENABLED_BACKCOLOR : Defs.COLOR_DISABLED_BACKCOLOR
                    });
                    break;
                // Leverantörer
                case E.Modules.EXPORT_SUPPLIERS:
                    this.lvModules.Items.Add(new ListViewItem
                    {
                        Text = AttributeHelper.GetAttribute<ModuleAttribute>((Enum)m)?.Description?.Split('-')?.Last()?.Trim(),
                        Group = this.lvModules.Groups["Leverantörer"],
                        Tag = (int)m,
                        ImageKey = "uploadImage1.png",
                        ForeColor = enabled ? Defs.COLOR_ENABLED_FORECOLOR : Defs.COLOR_DISABLED_FORECOLOR,
                        BackColor = enabled ? Defs.COLOR_ENABLED_BACKCOLOR : Defs.COLOR_DISABLED_BACKCOLOR
                    });
                    break;
                // Supplier import, paired with the export in the same group.
                case E.Modules.IMPORT_SUPPLIERS:
                    this.lvModules.Items.Add(new ListViewItem
                    {
                        Text = AttributeHelper.GetAttribute<ModuleAttribute>((Enum)m)?.Description?.Split('-')?.Last()?.Trim(),
                        Group = this.lvModules.Groups["Leverantörer"],
                        Tag = (int)m,
                        ImageKey = "downloadImage1.png",
                        ForeColor = enabled ? Defs.COLOR_ENABLED_FORECOLOR : Defs.COLOR_DISABLED_FORECOLOR,
                        BackColor = enabled ? Defs.COLOR_ENABLED_BACKCOLOR : Defs.COLOR_DISABLED_BACKCOLOR
                    });
                    break;
                // Verifikat
                case E.Modules.IMPORT_VOUCHERS:
                    this.lvModules.Items.Add(new ListViewItem
                    {
                        Text = AttributeHelper.GetAttribute<ModuleAttribute>((Enum)m)?.Description?.Split('-')?.Last()?.Trim(),
                        Group = this.lvModules.Groups["Verifikat"],
                        Tag = (int)m,
                        ImageKey = "downloadImage1.png",
                        ForeColor = enabled ? Defs.COLOR_ENABLED_FORECOLOR : Defs.COLOR_DISABLED_FORECOLOR,
                        BackColor = enabled ? Defs.COLOR_ENABLED_BACKCOLOR : Defs.COLOR_DISABLED_BACKCOLOR
                    });
                    break;
                // Kontakter
                case E.Modules.EXPORT_CONTACTS:
                    this.lvModules.Items.Add(new ListViewItem
                    {
                        Text = AttributeHelper.GetAttribute<ModuleAttribute>((Enum)m)?.Description?.Split('-')?.Last()?.Trim(),
                        Group = this.lvModules.Groups["Kontakter"],
                        Tag = (int)m,
                        ImageKey = "uploadImage1.png",
                        ForeColor = enabled ? Defs.COLOR_ENABLED_FORECOLOR : Defs.COLOR_DISABLED_FORECOLOR,
                        BackColor = enabled ? Defs.COLOR_ENABLED_BACKCOLOR : Defs.COLOR_DISABLED_BACKCOLOR
                    });
                    break;
                // Contact import, in the same group as the export above.
                case E.Modules.IMPORT_CONTACTS:
                    this.lvModules.Items.Add(new ListViewItem
                    {
                        Text = AttributeHelper.GetAttribute<ModuleAttribute>((Enum)m)?.Description?.Split('-')?.Last()?.Trim(),
                        Group = this.lvModules.Groups["Kontakter"],
                        Tag = (int)m,
                        ImageKey = "downloadImage1.png",
                        ForeColor = enabled ? Defs.COLOR_ENABLED_FORECOLOR : Defs.COLOR_DISABLED_FORECOLOR,
                        BackColor = enabled ? Defs.COLOR_ENABLED_BACKCOLOR : Defs.COLOR_DISABLED_BACKCOLOR
                    });
                    break;
                // Kundartiklar
                case E.Modules.IMPORT_CUSTOMER_ARTICLES:
                    this.lvModules.Items.Add(new ListViewItem
                    {
                        Text = AttributeHelper.GetAttribute<ModuleAttribute>((Enum)m)?.Description?.Split('-')?.Last()?.Trim(),
                        Group = this.lvModules.Groups["Kundartiklar"],
                        Tag = (int)m,
                        ImageKey = "downloadImage1.png",
                        ForeColor = enabled ? Defs.COLOR_ENABLED_FORECOLOR : Defs.COLOR_DISABLED_FORECOLOR,
                        BackColor = enabled ? Defs.COLOR_ENABLED_BACKCOLOR : Defs.COLOR_DISABLED_BACKCOLOR
                    });
                    break;
                // This is the last case; any module after it in the enum falls out of the switch
                // without adding an item.
                case E.Modules.EXPORT_CUSTOMER_ARTICLES:
                    this.lvModules.Items.Add(new ListViewItem
                    {
                        Text = AttributeHelper.GetAttribute<ModuleAttribute>((Enum)m)?.Description?.Split('-')?.Last()?.Trim(),
                        Group = this.lvModules.Groups["Kundartiklar"],
                        Tag = (int)m,
                        ImageKey = "uploadImage1.png",
                        ForeColor = enabled ? Defs.COLOR_ENABLED_FORECOLOR : Defs.COLOR_DISABLED_FORECOLOR,
                        BackColor = enabled ? Defs.COLOR_ENABLED_BACKCOLOR : Defs.COLOR_DISABLED_BACKCOLOR
                    });
                    break;
            }
        }
        #endregion // Medlemmar
    }
}
