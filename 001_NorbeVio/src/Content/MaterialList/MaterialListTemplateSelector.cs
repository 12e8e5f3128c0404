/*
 * Chooses a row cell for each material item: installed items get the installed cell, zero planned
 * quantity gets the standard cell, and others get the installation-order cell. The three templates
 * are built once and shared.
 */
using NorbeVio.Content.MaterialList.ViewCells;

using Xamarin.Forms;

namespace NorbeVio.Content.MaterialList
{
    internal class MaterialListTemplateSelector : DataTemplateSelector
    {
        private readonly DataTemplate _standardTemplate;
        private readonly DataTemplate _installationOrderTemplate;
        private readonly DataTemplate _installedTemplate;

        public MaterialListTemplateSelector()
        {
            _standardTemplate = new DataTemplate(typeof(StandartMaterialItemViewCell));
            _installationOrderTemplate = new DataTemplate(typeof(InstallationOrderMaterialItemViewCell));
            _installedTemplate = new DataTemplate(typeof(InstalledMaterialItemViewCell));
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if (item is MaterialListItemViewModel logItem)
            {
                // Installed status is checked first, so an installed item with zero planned
                // quantity still gets the installed cell.
                if (logItem.IsInstalledMaterial)
                {
                    return _installedTemplate;
                }

                // This is an exact comparison with zero, so any nonzero quantity, such as 0.5,
                // gets the installation-order cell.
                if (logItem.PlannedQuantity == 0D)
                {
                    return _standardTemplate;
                }

                return _installationOrderTemplate;
            }

            // Other item types, or null, are logged with their type name, which is empty for null,
            // and get no template.
            var typeName = item != null ? item.GetType().ToString() : string.Empty;
            Core.Logging.Logger.Error($"MaterialListTemplateSelector {item}, type {typeName}");

            return null;
        }
    }
}
