/*
 * Page-setting calls ignore their arguments, and Subst hands back the template unchanged as an
 * already completed task.
 */
using System.Threading.Tasks;

namespace ZalnoMex
{
    public class MacroCompiler
    {
        public void SetPages(Pages pages)
        {
        }

        public void SetActPage(int actPage)
        {
        }

        public Task<string> Subst(string vorlage)
        {
            return Task.FromResult(vorlage);
        }
    }
}
