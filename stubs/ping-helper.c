/*
 * Stand-in for ping-helper.dll, built to libping-helper.so next to the programs. Ping sends one
 * ICMP echo request to the address (a dotted address or a host name) over a raw socket and
 * returns 1 when the echo reply comes back within one second; 0 for a name that does not resolve,
 * a host that does not answer, or when raw sockets are not allowed (they need root).
 */
#include <arpa/inet.h>
#include <netdb.h>
#include <netinet/ip.h>
#include <netinet/ip_icmp.h>
#include <poll.h>
#include <stdint.h>
#include <string.h>
#include <sys/socket.h>
#include <sys/time.h>
#include <unistd.h>

static uint16_t checksum(const void *data, size_t length)
{
    const uint16_t *words = data;
    uint32_t sum = 0;
    for (; length > 1; length -= 2)
        sum += *words++;
    if (length)
        sum += *(const uint8_t *)words;
    sum = (sum >> 16) + (sum & 0xffff);
    sum += sum >> 16;
    return (uint16_t)~sum;
}

static long now_ms(void)
{
    struct timeval tv;
    gettimeofday(&tv, NULL);
    return tv.tv_sec * 1000L + tv.tv_usec / 1000;
}

unsigned char Ping(const char *address)
{
    struct addrinfo hints, *info;
    memset(&hints, 0, sizeof hints);
    hints.ai_family = AF_INET;
    if (address == NULL || getaddrinfo(address, NULL, &hints, &info) != 0)
        return 0;
    struct sockaddr_in target = *(struct sockaddr_in *)info->ai_addr;
    freeaddrinfo(info);

    int sock = socket(AF_INET, SOCK_RAW, IPPROTO_ICMP);
    if (sock < 0)
        return 0;

    uint16_t id = (uint16_t)getpid();
    struct icmphdr request;
    memset(&request, 0, sizeof request);
    request.type = ICMP_ECHO;
    request.un.echo.id = htons(id);
    request.un.echo.sequence = htons(1);
    request.checksum = checksum(&request, sizeof request);

    unsigned char answered = 0;
    if (sendto(sock, &request, sizeof request, 0, (struct sockaddr *)&target, sizeof target) > 0) {
        long deadline = now_ms() + 1000;
        struct pollfd pfd = { sock, POLLIN, 0 };
        while (!answered && now_ms() < deadline && poll(&pfd, 1, (int)(deadline - now_ms())) > 0) {
            unsigned char packet[1500];
            struct sockaddr_in from;
            socklen_t fromLength = sizeof from;
            ssize_t n = recvfrom(sock, packet, sizeof packet, 0, (struct sockaddr *)&from, &fromLength);
            if (n < (ssize_t)sizeof(struct iphdr))
                continue;
            size_t headerLength = ((struct iphdr *)packet)->ihl * 4;
            struct icmphdr *reply = (struct icmphdr *)(packet + headerLength);
            answered = n >= (ssize_t)(headerLength + sizeof *reply)
                && from.sin_addr.s_addr == target.sin_addr.s_addr
                && reply->type == ICMP_ECHOREPLY && ntohs(reply->un.echo.id) == id;
        }
    }
    close(sock);
    return answered;
}
