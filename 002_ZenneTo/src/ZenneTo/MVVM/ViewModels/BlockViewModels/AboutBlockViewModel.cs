/*
 * Exposes the running assembly's informational version for the about block, read afresh on every
 * access of PrisatiaVersion and replaced by "Unknown" when the attribute is absent.
 */
using ZenneTo.MVVM.BaseClasses;
using ZenneTo.MVVM.ViewModels.BlockViewModels.Interfaces;
using ZenneTo.MVVM.Views.BlockViews.Interfaces;
using System.Reflection;

namespace ZenneTo.MVVM.ViewModels.BlockViewModels
{
    internal class AboutBlockViewModel : ViewModelBase, IAboutBlockViewModel
    {
        public AboutBlockViewModel(IAboutBlockView aboutBlockView) : base(aboutBlockView)
        {

        }
        public string PrisatiaVersion
        {
            get
            {
                // GetExecutingAssembly is the assembly that contains this class, so the version
                // shown is this plugin's own.
                var attribute = Assembly.GetExecutingAssembly()
                                .GetCustomAttribute<AssemblyInformationalVersionAttribute>();

                return attribute?.InformationalVersion ?? "Unknown";
            }
        }
    }
}
