# Destination queue path for each message label, and for any other label.
Routes = {
    "orders": ".\\private$\\router.orders",
    "invoices": ".\\private$\\router.invoices",
}
DefaultQueuePath = ".\\private$\\router.default"
