/*
 * Uploads exception records to the service. UploadExceptions posts them as request content to
 * api/exceptions through the base class's MakeRequest, using the credentials given to the
 * constructor.
 */
using RalviNia.Pda.Sidekick.Common.TransferObjects;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RalviNia.Pda.Sidekick.Common.DAL
{
    public class ExceptionServiceAPI : BaseServiceAPI
    {
        public ExceptionServiceAPI(string username, string hashedPassword) : base(username, hashedPassword)
        {

        }

        public Task<string> UploadExceptions(IEnumerable<ExceptionDTO> exceptions)
        {
            return MakeRequest(() => PostData("api/exceptions", CreateContent(exceptions)));
        }
    }
}
