// STAND-IN for the REST client sample's Models.Post: the response type the scripts give to
// RestClient.Put. No member of it is used.
namespace Models
{
    [System.Serializable]
    public class Post
    {
    }
}
