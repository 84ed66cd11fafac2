/*
 * Declares a delegate that turns an object into its string form.
 */
namespace fastJSON
{
    public delegate string Serialize(object data);
}
