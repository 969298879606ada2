// Stand-in for the shell framework's target scopes.
namespace NationalInstruments.SourceModel.Envoys
{
    public interface ITargetScopeService
    {
    }
}
