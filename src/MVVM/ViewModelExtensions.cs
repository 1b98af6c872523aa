/*
 * Adds an extension method so any ISupportParentViewModel can have its parent assigned with
 * viewModel.SetParentViewModel(parent).
 */
using System;
using DevExpress.Mvvm;

namespace GaldeDex.MVVM
{
    public static class ViewModelExtensions
    {
        public static void SetParentViewModel(this ISupportParentViewModel viewModel, object parentViewModel)
        {
            try
            {
                viewModel.ParentViewModel = parentViewModel;
            }
            catch (Exception)
            {
                throw;
            }

        }
    }
}
