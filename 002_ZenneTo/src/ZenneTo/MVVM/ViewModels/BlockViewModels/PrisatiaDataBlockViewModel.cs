/*
 * Backs the data block that shows the current PrintOrder and offers a command to wipe it. After a
 * confirmation dialog, ClearAllData removes what the print order placed in the Rhino document: the
 * starting point object, the visualisation layers and the gradients. It then clears the print
 * order data itself.
 */
using BrimeNex.Models.PrintOrderModels;
using ZenneTo.MVVM.BaseClasses;
using ZenneTo.MVVM.Models;
using ZenneTo.MVVM.ViewModels.BlockViewModels.Interfaces;
using ZenneTo.MVVM.Views.BlockViews.Interfaces;
using ZenneTo.Services.Interfaces;
using Rhino;
using System.Windows;
using System.Windows.Input;

namespace ZenneTo.MVVM.ViewModels.BlockViewModels
{
    internal class PrisatiaDataBlockViewModel : ViewModelBase, IPrisatiaDataBlockViewModel
    {
        private IPrintOrderDataAccessService PrintOrderDataAccessService { get; }
        private IRhinoInteractionService RhinoInteractionService { get; }
        private IModalDialogService ModalDialogService { get; }

        /// <summary>
        /// Reads through the service each time, so the view sees whichever PrintOrder instance the
        /// service currently holds.
        /// </summary>
        public PrintOrder PrintOrder => PrintOrderDataAccessService.PrintOrder;

        public ICommand ClearAllDataCommand { get; }

        public PrisatiaDataBlockViewModel(IPrisatiaDataBlockView prisatiaDataBlockView,
                                        IPrintOrderDataAccessService printOrderDataAccessService,
                                        IRhinoInteractionService rhinoInteractionService,
                                        IModalDialogService modalDialogService) : base(prisatiaDataBlockView)
        {
            View = prisatiaDataBlockView;
            View.SetDataContext(this);

            this.PrintOrderDataAccessService = printOrderDataAccessService;
            this.RhinoInteractionService = rhinoInteractionService;
            this.ModalDialogService = modalDialogService;

            ClearAllDataCommand = new RelayCommand(ClearAllData, CanAllDataBeRemoved);
        }
        private async void ClearAllData(object value)
        {
            // Any dialog result other than OK leaves the document and the data untouched.
            if (await ModalDialogService.ShowDialog("Are you sure you want to remove all the data?", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
            {
                // The Rhino objects are removed while the print order still holds their guid and
                // gradient references. ClearData runs last because those references are read from
                // the print order.
                RhinoInteractionService.RhinoDocument.Objects.Delete(PrintOrderDataAccessService.PrintOrder.PrintSettings.StartingPointGuid, true);
                RhinoInteractionService.ClearVisualisationLayers(PrintOrderDataAccessService.PrintOrder);
                RhinoInteractionService.RemoveGradientsFromRhinoInterface(new(PrintOrder.PrintSettings.Features.PrintingOnAngle.Gradients));

                PrintOrderDataAccessService.ClearData(true);

                RhinoApp.WriteLine("Cleared all data.");
            }
        }

        private bool CanAllDataBeRemoved(object value)
        {
            return true;
        }
    }
}
