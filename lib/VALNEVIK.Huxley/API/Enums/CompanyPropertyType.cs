/*
 * Kinds of company property value, numbered Text 0, Number 1 and Boolean 2.
 */
namespace VALNEVIK.Huxley.API.Enums
{
    public enum CompanyPropertyType
    {
        Text = 0,
        Number = 1,
        Boolean = 2
    }
}
