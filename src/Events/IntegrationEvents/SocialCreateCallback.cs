/*
 * Delegate signature for callbacks that take a BaseSocialAdapter as their only argument.
 */
using Social.Integration;
namespace Events.IntegrationEvents
{
	public delegate void SocialCreateCallback(BaseSocialAdapter socialAdapter);
}
