using System.Collections.Generic;
using System.Collections.ObjectModel;
using BrimeNex.Models.PrintOrderModels;

namespace ZenneTo.Services.Interfaces
{
    /// <summary>
    /// Holds the print order the panel works on.
    /// </summary>
    internal interface IPrintOrderDataAccessService
    {
        PrintOrder PrintOrder { get; }

        void ClearData(bool clearAll = false);

        bool CanToolpathsBeAdded(object value);

        List<Toolpath> AddNewToolpathsToPrintOrder(ObservableCollection<Toolpath> printOrderToolpaths, List<Toolpath> toolpathsToBeAdded);
    }
}
