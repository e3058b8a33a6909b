/*
 * Color distribution checks that each test a ContraintVO, plus a cache refresh that should run
 * before the checks.
 */
namespace Alsanor.Futurama
{
	public interface IDistributeColorContraints
	{
		void RefreshCach();

		bool NoCombo(DistributeColorConstraints.ContraintVO vo);

		bool OneSuperGemCombo(DistributeColorConstraints.ContraintVO vo);

		bool MinMatchScore(DistributeColorConstraints.ContraintVO vo);

		bool SingleMatch(DistributeColorConstraints.ContraintVO vo);
	}
}
