/*
 * Holds a project name and path per instance, plus one static BaseInfoModel shared across the
 * add-in. ResetBaseInfo blanks the listed text fields in place and returns that same object, so
 * every holder of the reference sees the cleared values; fields it does not list keep theirs.
 */
using EngineBase.Services.IO;
using EngineEntity.Model;
using System.Windows;
using ICSharpCode.Core;

namespace RasterTransAddin.Model
{
    public class ProjectCatalog
    {
        public string ProjectName { get; set; }
        public string ProjectPath { get; set; }
        public static BaseInfoModel baseInfoModel = new BaseInfoModel();

        public static BaseInfoModel ResetBaseInfo()
        {
            baseInfoModel.ProjectName = "";
            baseInfoModel.BasinName = "";
            baseInfoModel.MapSheetCode = "";
            baseInfoModel.SurveyCompany = "";
            baseInfoModel.ProjectManager = "";
            baseInfoModel.MapSheetName = "";
            baseInfoModel.MapSheetCode = "";

            return baseInfoModel;



        }

    }
}
