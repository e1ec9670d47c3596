using MobileAppManager.Models;
using Xunit;

namespace MobileAppManager.Tests
{
    public class UtilsTests
    {
        [Fact]
        public void AbaTrackGivesNumberExpiryAndNames()
        {
            Assert.Equal(("4111111111111111", "12/25", "JOHN", "DOE"), Utils.ParseCreditCard("%B4111111111111111^DOE/JOHN ^2512101?"));
        }

        [Fact]
        public void IsoTrackGivesNumberAndExpiryWithoutNames()
        {
            Assert.Equal(("4111111111111111", "12/25", "", ""), Utils.ParseCreditCard(";4111111111111111=2512101?"));
        }

        [Fact]
        public void TextWithoutSeparatorsGivesEmptyFields()
        {
            Assert.Equal(("", "", "", ""), Utils.ParseCreditCard("4111111111111111"));
        }

        [Fact]
        public void CardInfoSurvivesTheOrderExtendAndEmptyExtendHasNoCard()
        {
            var (cardnumber, expirydate, firstname, lastname) = Utils.ParseCreditCard("%B4111111111111111^DOE/JOHN ^2512101?");
            var order = new ApiOrder();
            Assert.Null(order.extendJson.cardinfo);

            order.extendJson = new OrderExtended { cardinfo = new GlobalModel.CreditCardInfo { cardnumber = cardnumber, expirydate = expirydate, firstname = firstname, lastname = lastname } };
            var card = order.extendJson.cardinfo;
            Assert.Equal(("4111111111111111", "12/25", "JOHN", "DOE"), (card.cardnumber, card.expirydate, card.firstname, card.lastname));
        }
    }
}
