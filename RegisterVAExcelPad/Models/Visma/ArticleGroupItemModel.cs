/*
 * Plain carrier for an ADK article group's code and text, filled from the ADK object by copying
 * properties through ReflectionHelper.
 */
namespace RegisterVAExcelPad.Models.Visma
{
    public class ArticleGroupItemModel
    {
        public string Code { get; set; }
        public string Text { get; set; }

        internal static ArticleGroupItemModel CreateFrom(BELNOLIO.Adk.Models.ArticleGroup vmodel)
        {
            ArticleGroupItemModel ret = new ArticleGroupItemModel();

            Helpers.ReflectionHelper.ReflectObject(vmodel, ret);

            return ret;
        }
    }
}
