/*
 * Sends the typed credentials to the login address as a form post and turns the service's XML
 * answer into a UserInfo, which the login screen then keeps as the logged-in user.
 */
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using WeldeLia.Androids.Helpers;
using WeldeLia.Androids.Model;

namespace WeldeLia.Androids.Login
{
    /// <summary>
    /// Posts the user name and password as form data to the login address; null when refused.
    /// </summary>
    public class LoginService : ILoginService
    {
        public async Task<UserInfo> LoginAsync(string username, string password, string url, CancellationToken cancellationToken = default(CancellationToken))
        {
            using (var webClient = new WebClientHelper())
            using (var xmlParser = new XmlParser())
            {
                // Both values are URL-encoded so that an & or = inside them cannot split the form
                // fields; for example "a&b" is sent as "a%26b".
                var postData = "UserName=" + WebUtility.UrlEncode(username) + "&Password=" + WebUtility.UrlEncode(password);
                var result = await webClient.RequestToWebServiceByUser(url, postData);
                // The token is checked only after the reply has arrived, so cancelling does not
                // stop the request; it only throws away the answer.
                cancellationToken.ThrowIfCancellationRequested();
                return xmlParser.ParseSoapXmlItemsForLogin(result);
            }
        }
    }
}
