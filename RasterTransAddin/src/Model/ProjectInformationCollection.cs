/*
 * Observable list of ProjectInformationModel entries that raises change notifications for bound
 * views.
 */
using EngineBase.Services.IO;
using EngineEntity.Model;
using System.Collections.ObjectModel;

namespace RasterTransAddin.Model
{
    public class ProjectInformationCollection : ObservableCollection<ProjectInformationModel>
    {
    }
}
