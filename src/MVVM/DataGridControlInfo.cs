/*
 * Keeps a list of DataGridControl instances keyed by each grid's Name at the time it is
 * registered, so other code can fetch a grid by name. Registering a new grid under a name already
 * in use replaces the old entry, so each key appears at most once.
 */
using System.Collections.Generic;
using System.Windows;
using Xceed.Wpf.DataGrid;

namespace GaldeDex.MVVM {
    class DataGridControlInfo {
        class GridInfo {
            public string key;
            public DataGridControl grid;
        }

        List<GridInfo> _grids = new List<GridInfo>();

        public DataGridControl GetDataGridControl() {
            try {
                return GetDataGridControl("action_address");
            }
            catch (System.Exception) {

                throw;
            }
        }
        public DataGridControl GetDataGridControl(string name) {
            try {
                // The name must have been registered. Otherwise Find returns null and reading grid
                // throws NullReferenceException.
                return _grids.Find(x => x.key == name).grid;
            }
            catch (System.Exception) {

                throw;
            }
        }
        public void RegisterDataGridControl(DataGridControl grid) {
            try {
                if (_grids.Exists(x => x.grid == grid))
                    return;
                string name = grid.Name;
                GridInfo gridInfo = _grids.Find(x => x.key == name);
                if (gridInfo != null)
                    _grids.Remove(gridInfo);
                _grids.Add(new GridInfo() { key = name, grid = grid });
            }
            catch (System.Exception) {

                throw;
            }
        }
    }
}
