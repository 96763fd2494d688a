/*
 * Carries a single user name; with no attributes it serialises under the key UserName.
 */
namespace ZendeRia.Models.Base
{
    public class UserCriteria
    {
        public string UserName { get; set; }
    }
}
