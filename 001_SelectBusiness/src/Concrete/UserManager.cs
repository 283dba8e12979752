/*
 * Passes each user operation straight to the injected repository and adds logic only when reading
 * details back, where a long Country value is converted to a two-letter code before being
 * returned.
 */
using SelectBusiness.Abstract;
using SelectBusiness.ViewModels;
using System;
using SelectBusiness;

namespace SelectBusiness.Concrete {
	public class UserManager : IUserManager {
		private IUserRepository _userRepository;

		public UserManager(IUserRepository userRepository ) {
			_userRepository = userRepository;
		}

		public UserDetailsViewModel GetUserDetails(Guid userId) {
			UserDetailsViewModel result = _userRepository.GetUserDetails(userId);

			// translate the Country value to a 2-letter ISO value
			if (result.Country != null && result.Country.Length > 2) {
				// Only values longer than two characters are converted, so a null Country or one
				// that is already a two-letter code is returned exactly as stored.
				result.Country = LegacyConversions.GetTwoLetterISOCountryCodeFromEnglishName(result.Country);
			}

			return result;
		}

		public void SaveUserDetails(UserDetailsViewModel userDetails, Guid userId) {
			_userRepository.SaveUserDetails(userDetails, userId);
		}

		public void CreateUserDetails(UserDetailsViewModel userDetails, Guid userId) {
			_userRepository.CreateUserDetails(userDetails, userId);
		}

		public void AcceptTerms(Guid userId) {
			_userRepository.AcceptTerms(userId);
		}

		public void DeleteUser(Guid userId) {
			_userRepository.DeleteUserData(userId);
		}
	}
}
