/*
 * A company property projection holding only the name, the one column that is selected.
 */
namespace VALNEVIK.Huxley.API.Projections
{
    public interface ICompanyPropertyProjection
    {
        string Name { get; set; }
    }
}
